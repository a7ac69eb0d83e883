/*
 * Keeps running power totals in a Dictionary<string, float> and stores them as INI text in
 * Profile.cfg through INI. Section Data holds Count, Wattage_Total, Time_Daily, Time_Total,
 * kWh_Total and Pre_Wattage_Total, and section DateChart holds one value per "yyyy-MM-dd" day.
 * RecordRead adds today's key, overlays the saved values, resets the daily values when the file
 * has no entry for today and then calls RecordWriter. RecordWriter writes all Data values and
 * today's DateChart value. The path is the same Profile.cfg that CJon_Profile writes as JSON.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace API_Power_Meter
{
    public class Profile
    {
        #region ini
        /// <summary>
        /// Besides the six fixed keys, each "yyyy-MM-dd" day seen by this object has a key holding
        /// that day's DateChart value. Earlier days' keys are never removed, but only today's is
        /// written.
        /// </summary>
        private Dictionary<string, float> _Profile = new Dictionary<string, float>();
        private static object Recordlocker = new object();
        private INI ini;
        private DateTime dt = DateTime.Now;
        // Set by a failed RecordRead, so that RecordWriter does not write the defaults over the
        // saved totals.
        private bool bLoadFailed = false;

        CultureInfo enCulture = new CultureInfo("en-US");


        private static string ProfilePath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Meter\Profile\Profile.cfg", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)));
        private static string ProfilePath_bak = string.Format(@"{0}\MSI\PELRAVEL Center\Power Meter\Profile\Profile.cfg.bak", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)));
        private static string DailyReportPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Meter\Profile\", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)));

        public Dictionary<string, float> RecordRead()
        {
            // 在開始時強制更新時區數據緩存
            TimeZoneInfo.ClearCachedData();
            // 取得精確時間，在每次調用時更新
            dt = DateTime.Now;
            bLoadFailed = false;

            // 異動成年度各項紀錄
            if (_Profile.Count == 0)
            {
                DataCenter.Print("Init profile data");
                _Profile.Add("Count", 0);
                _Profile.Add("Wattage_Total", 0);
                _Profile.Add("Time_Daily", 0);
                _Profile.Add("Time_Total", 0);
                _Profile.Add("kWh_Total", 0);
                _Profile.Add("Pre_Wattage_Total", 0);
                _Profile.Add(dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), 0);
            }
            else
            {
                //Check new day value
                if (!_Profile.ContainsKey(dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)))
                {
                    _Profile.Add(dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), 0);
                    DataCenter.Print("Add today's date. " + dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                }
            }

            if (!File.Exists(ProfilePath))//Profile does not exist
            {
                System.IO.Directory.CreateDirectory($@"{Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows))}\MSI\PELRAVEL Center\Power Meter\Profile\");
                using (File.Create(ProfilePath))
                { }
                // The file was just created, so RecordWriter goes on to write every Data value and
                // today's DateChart entry from the current dictionary.
                RecordWriter(_Profile);
                DataCenter.Print("Not found profile. Create new one.");
                return _Profile;
            }
            else
            {
                try
                {
                    // A new INI object is made for each load, pointing at the same Profile.cfg.
                    ini = null;
                    ini = new INI("Profile.cfg");

                    // A file with no Count in its Data section holds no totals, and the in-memory
                    // values are written to it as they are.
                    if (ini.IniReadValue("Data", "Count") != string.Empty)
                    {
                        // Values are written with "F3" (for example "12.000") and are parsed back
                        // as floats with the invariant culture.
                        _Profile["Count"] = float.Parse(ini.IniReadValue("Data", "Count"), CultureInfo.InvariantCulture);
                        // A missing or non-numeric value makes float.Parse throw. That sends
                        // control to the catch below, which blocks writing until the next
                        // RecordRead.
                        _Profile["Wattage_Total"] = float.Parse(ini.IniReadValue("Data", "Wattage_Total"), CultureInfo.InvariantCulture);
                        _Profile["Time_Total"] = float.Parse(ini.IniReadValue("Data", "Time_Total"), CultureInfo.InvariantCulture);
                        _Profile["Time_Daily"] = float.Parse(ini.IniReadValue("Data", "Time_Daily"), CultureInfo.InvariantCulture);
                        _Profile["Pre_Wattage_Total"] = float.Parse(ini.IniReadValue("Data", "Pre_Wattage_Total"), CultureInfo.InvariantCulture);

                        // A kWh_Total containing a comma is not parsed. It is rebuilt in kWh from
                        // the average wattage (Wattage_Total / Count) times the whole hours plus
                        // the minutes part of Time_Total.
                        if (ini.IniReadValue("Data", "kWh_Total").Contains(",")) //資料異常
                        {
                            DataCenter.Print("kWh_Total is wrong format.");
                            // Convert.ToInt32 rounds the float seconds to the nearest whole
                            // number.
                            double HaveSecond = Convert.ToInt32(_Profile["Time_Total"]);
                            float AverageWattage = _Profile["Wattage_Total"] / _Profile["Count"];
                            TimeSpan timeSpan = TimeSpan.FromSeconds(HaveSecond);

                            // Example: Time_Total 5400, Wattage_Total 3000 and Count 10 give a 300
                            // W average over 1 h 30 min. That is 300 × 1 / 1000 + 300 × 30 / 60 /
                            // 1000 = 0.3 + 0.15 = 0.45 kWh, and leftover seconds are not counted.
                            _Profile["kWh_Total"] = (float)(AverageWattage * Math.Floor(timeSpan.TotalHours) / 1000 + AverageWattage * timeSpan.Minutes / 60 / 1000);

                        }
                        else
                        {
                            _Profile["kWh_Total"] = float.Parse(ini.IniReadValue("Data", "kWh_Total"), CultureInfo.InvariantCulture);
                        }

                        if (ini.IniReadValue("DateChart", dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)) != string.Empty)
                        {
                            // Today already has a DateChart entry, so its saved value is restored
                            // into today's key.
                            float pre_daily_kWh = float.Parse(ini.IniReadValue("DateChart", dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                            _Profile[dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)] = pre_daily_kWh;
                        }
                        else //數值初始
                        {
                            // With no entry for today, a new day starts. The current kWh_Total
                            // becomes the day's baseline in Pre_Wattage_Total, so a kWh_Total of
                            // 12.5 gives a Pre_Wattage_Total of 12.5, and Time_Daily and today's
                            // value restart at 0.
                            DataCenter.Print("Rest daily value.");
                            _Profile["Pre_Wattage_Total"] = _Profile["kWh_Total"];
                            _Profile["Time_Daily"] = 0;
                            _Profile[dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)] = 0;
                        }
                    }
                    RecordWriter(_Profile);
                }
                catch
                {
                    bLoadFailed = true;
                    return _Profile;
                }
            }

            return _Profile;
        }

        /// <summary>
        /// Unlike CJon_Profile, the values come from the profile argument, which must hold all six
        /// Data keys and the key for the current date; a missing key throws KeyNotFoundException.
        /// </summary>
        public void RecordWriter(Dictionary<string, float> profile)
        {
            if (bLoadFailed) { return; }
            ini = null;
            if (!File.Exists(ProfilePath))//Profile does not exist
            {
                System.IO.Directory.CreateDirectory(DailyReportPath);
                using (File.Create(ProfilePath))
                { }
                return;
            }
            else //Profile is exist
            {
                if (new FileInfo(ProfilePath).Exists)
                {
                    // As in CJon_Profile, reading to the end only tests that the file is readable.
                    // On failure the file is deleted and restored from a readable backup, or
                    // recreated empty when reading the backup fails.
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
            }

            // 在開始時強制更新時區數據緩存
            TimeZoneInfo.ClearCachedData();
            // 取得精確時間，在每次調用時更新
            dt = DateTime.Now;

            ini = new INI("Profile.cfg");
            // The en-US culture gives a dot as the decimal separator, which matches the
            // invariant-culture parsing in RecordRead.
            ini.IniWriteValue("Data", "Count", profile["Count"].ToString("F3", enCulture));
            ini.IniWriteValue("Data", "Wattage_Total", profile["Wattage_Total"].ToString("F3", enCulture));
            ini.IniWriteValue("Data", "Time_Daily", profile["Time_Daily"].ToString("F3", enCulture));
            ini.IniWriteValue("Data", "Time_Total", profile["Time_Total"].ToString("F3", enCulture));
            ini.IniWriteValue("Data", "kWh_Total", profile["kWh_Total"].ToString("F3", enCulture));
            ini.IniWriteValue("Data", "Pre_Wattage_Total", profile["Pre_Wattage_Total"].ToString("F3", enCulture));

            // Only today's DateChart entry is written; entries for earlier days stay in the file
            // as last written.
            ini.IniWriteValue("DateChart", dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), profile[dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)].ToString("F3", enCulture));
        }
        #endregion
    }
}
