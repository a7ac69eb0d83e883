/*
 * Keeps running power totals and an eight-day chart of daily values in one float dictionary and
 * saves them as an INI profile. RecordRead seeds the dictionary on its first call and creates the
 * profile file when it is missing. Otherwise it loads the Data and WeeklyChart sections, resets
 * today's counters when today has no entry, and writes the result back through RecordWriter. A
 * failed read sets bLoadFailed, and RecordWriter then writes nothing until a read succeeds.
 * ProfileReset clears the dictionary and reads again, and DeleteProfile removes the file. The last
 * three classes only hold a mode and a fan duty byte.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace API_Power_Supply_Unit
{
	public class Profile {
		private static object Recordlocker = new object();
		/// <summary>
		/// The class checks this full path for existence and size before reading or writing, while
		/// the INI helper is given only the name Profile.cfg.
		/// </summary>
		private static string ProfilePath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Profile\Profile.cfg", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
		private static string DailyReportPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Profile\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
		/// <summary>
		/// This is the size limit for the profile file: 5 * 1024 * 1024 = 5,242,880 bytes.
		/// RecordWriter deletes and recreates any larger file.
		/// </summary>
		private static int Log_MaxSize = 5 * 1024 * 1024; //5MB
		/// <summary>
		/// Holds eight fixed keys plus one key per day in MM-dd-yyyy form. RecordRead returns this
		/// same instance, so callers read and change the shared dictionary.
		/// </summary>
		private Dictionary<string, float> _Profile = new Dictionary<string, float>();
		/// <summary>
		/// Every date key is built from this value, which is refreshed from the clock at the start
		/// of RecordRead and RecordWriter.
		/// </summary>
		private DateTime dt = DateTime.Now;
        /// <summary>
        /// Values are written with invariant formatting so that the invariant float.Parse in
        /// RecordRead reads them back, with 1.5 written as 1.5 and not 1,5.
        /// </summary>
        CultureInfo culture = CultureInfo.InvariantCulture;
        private INI ini;
        // Set by a failed RecordRead, so that RecordWriter does not write the defaults over the
        // saved totals.
        private bool bLoadFailed = false;
        public Dictionary<string, float> RecordRead() {

            // Clearing the cached time zone data makes DateTime.Now use the current system time
            // zone, so the date keys follow a zone change made while the program runs.
            TimeZoneInfo.ClearCachedData();
            dt = DateTime.Now;
            bLoadFailed = false;
            Log.ProLogWriter("Now: " + dt.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture), false) ;

            // An empty dictionary, on the first call or after ProfileReset, gets every total at 0
            // plus the dates from seven days ago through today. Later calls only add today's key
            // once the day has changed, and older date keys stay until the dictionary is cleared.
            if (_Profile.Count == 0) {
                Log.ProLogWriter("Init profile dictionary.", false);
                _Profile.Add("Count", 0);
                _Profile.Add("Wattage_Total", 0);
                _Profile.Add("Efficiency_Total", 0);
                _Profile.Add("Wattage_in_Total", 0);
                _Profile.Add("Time_Daily", 0);
                _Profile.Add("Time_Total", 0);
                _Profile.Add("kWh_Total", 0);
                _Profile.Add("Pre_Wattage_Total", 0);
                for (int i = 7; i >= 0; i--) {
                    _Profile.Add(dt.AddDays(-i).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture), 0);
                }
                Log.ProLogWriter("Init profile dictionary finish.", false);
            } else {
                if (!_Profile.ContainsKey(dt.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture))) {
                    _Profile.Add(dt.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture), 0);
                    Log.ProLogWriter("Add today's date. " + dt.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture), false);
                }
            }

			// With no file there is nothing to load, so the folder and an empty file are made and
			// the current values are written. Because the file exists by then, RecordWriter takes
			// its existing-file branch and writes the Data keys and only today's chart entry.
			if(!File.Exists(ProfilePath)) {
				Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Profile\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
				using(File.Create(ProfilePath)) { }
                RecordWriter(_Profile);
                Log.ProLogWriter("Not found profile. Create new one.", false);
                return _Profile;
            }

            try {
                ini = null;

                ini = new INI("Profile.cfg");

                // An empty Count skips all parsing, and the dictionary is written back below as it
                // stands.
                if (ini.IniReadValue("Data", "Count") != string.Empty) {
                    {
						Log.ProLogWriter("Calculate the each data.", false);
						// float.Parse throws on a missing or malformed value. The outer catch then
						// returns _Profile without writing it, leaving the keys parsed so far
						// updated, and RecordWriter writes nothing until a read succeeds.
						_Profile["Count"] = float.Parse(ini.IniReadValue("Data", "Count"), CultureInfo.InvariantCulture);
                        _Profile["Wattage_Total"] = float.Parse(ini.IniReadValue("Data", "Wattage_Total"), CultureInfo.InvariantCulture);
                        _Profile["Efficiency_Total"] = float.Parse(ini.IniReadValue("Data", "Efficiency_Total"), CultureInfo.InvariantCulture);

						// A Wattage_in_Total that does not parse is rebuilt from the other totals.
						// For example, Wattage_Total 5000, Efficiency_Total 900 and Count 10 give
						// 5000 / (900 / 10) ≈ 55.6.
						if (float.TryParse(ini.IniReadValue("Data", "Wattage_in_Total"), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out _))
						{
							_Profile["Wattage_in_Total"] = float.Parse(ini.IniReadValue("Data", "Wattage_in_Total"), CultureInfo.InvariantCulture);
						}
						else
						{
							Log.ProLogWriter("Wattage_in_Total format error.", true);
							_Profile["Wattage_in_Total"] = _Profile["Wattage_Total"] / (_Profile["Efficiency_Total"] / _Profile["Count"]);
						}
                        _Profile["Time_Total"] = float.Parse(ini.IniReadValue("Data", "Time_Total"), CultureInfo.InvariantCulture);
                        _Profile["Time_Daily"] = float.Parse(ini.IniReadValue("Data", "Time_Daily"), CultureInfo.InvariantCulture);
                        _Profile["Pre_Wattage_Total"] = float.Parse(ini.IniReadValue("Data", "Pre_Wattage_Total"), CultureInfo.InvariantCulture);
                        // A kWh_Total containing a comma is not parsed. It is recomputed from the
                        // average wattage and the whole hours and minutes of Time_Total, where
                        // Convert.ToInt32 first rounds the seconds. For example, Time_Total 9000
                        // is 2 h 30 min, and Wattage_Total 2000 over Count 10 averages 200, so 200
                        // * 2 / 1000 + (200 * 30 / 60) / 1000 = 0.5. Leftover seconds are dropped.
                        if (ini.IniReadValue("Data", "kWh_Total").Contains(",")) {
                            Log.ProLogWriter("kWh_Total is wrong format.", true);
                            double time_sec = Convert.ToInt32(_Profile["Time_Total"]);
                            float wattage_avg = _Profile["Wattage_Total"] / _Profile["Count"];
                            TimeSpan ts = TimeSpan.FromSeconds(time_sec);
                            _Profile["kWh_Total"] = (float)((wattage_avg * Math.Floor(ts.TotalHours)) / 1000.0 + ((wattage_avg * ts.Minutes / 60) / (float)1000));
                        }
                        else {
                            _Profile["kWh_Total"] = float.Parse(ini.IniReadValue("Data", "kWh_Total"), CultureInfo.InvariantCulture);
                        }
                        // Loads the stored chart value for each of the last eight days. An entry
                        // that does not parse is logged and keeps its current dictionary value.
                        for (int i = 7; i >= 0; i--) {
                            try {
                                string dtStr = dt.AddDays(-i).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
                                string dtDailyStr = ini.IniReadValue("WeeklyChart", dtStr);
                                if (!string.IsNullOrEmpty(dtDailyStr)) {
                                    try {
                                        _Profile[dtStr] = Convert.ToSingle(float.Parse(dtDailyStr, CultureInfo.InvariantCulture));
                                        continue;
                                    }
                                    catch (Exception ex) {
                                        Log.ProLogWriter("Conversion data type error. " + ex.Message, false);
                                        continue;
                                    }
                                }
                                // When today has no stored entry, the daily counters start over:
                                // Pre_Wattage_Total takes the running kWh_Total, and Time_Daily
                                // and today's value become 0. A missing past day simply becomes 0.
                                if (i == 0) {
                                    Log.ProLogWriter("Rest daily value.", false);
                                    _Profile["Pre_Wattage_Total"] = _Profile["kWh_Total"];
                                    _Profile["Time_Daily"] = 0;
                                    _Profile[dt.AddDays(-i).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture)] = 0;
                                    continue;
                                }
                                _Profile[dt.AddDays(-i).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture)] = 0;
                            }
                            catch (Exception ex) {
                                Log.ProLogWriter("Read Weekly char fail. " + ex.Message, true);
                            }
                        }
                    }
                }
                RecordWriter(_Profile);
                Log.ProLogWriter("RecordRead(): profile write successfully.", false);
            }
            catch (Exception e) {
                Log.ProLogWriter("RecordRead Exception : " + e.ToString(), false);
                bLoadFailed = true;
                return _Profile;
            }
            return _Profile;
        }
		/// <summary>
		/// Always rewrites every Data key, unless the last RecordRead failed: then nothing is
		/// written. When the file already existed, only today's chart entry is written, so past
		/// days keep their stored values.
		/// </summary>
		public void RecordWriter(Dictionary<string, float> profile) {
			if (bLoadFailed) { return; }
			bool isFirstTime = false;
            ini = null;
			// A missing file is created and flagged as first-time, which requires profile to hold
			// a key for each of the last eight dates.
			if(!File.Exists(ProfilePath)) {
				Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Profile\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
				using(File.Create(ProfilePath)) { }
				isFirstTime = true;
			}
			else {
				FileInfo Profile_check = new FileInfo(ProfilePath);
				// A file over Log_MaxSize is replaced by an empty one. isFirstTime stays false, so
				// the new file gets the Data keys and only today's chart entry.
				if(Profile_check.Exists && Profile_check.Length > Log_MaxSize) {
					Profile_check.Delete();
					using(File.Create(ProfilePath)) { }
				}
			}

            // dt is taken again here, so profile must hold a key for today's date as of this call.
            // If the day changed since RecordRead added its keys, the indexer throws
            // KeyNotFoundException.
            TimeZoneInfo.ClearCachedData();
            dt = DateTime.Now;


            ini = new INI("Profile.cfg");

			// Each Data key must be present in profile. A missing key throws before the remaining
			// keys are written.
			ini.IniWriteValue("Data", "Count", profile["Count"].ToString(culture));
			ini.IniWriteValue("Data", "Wattage_Total", profile["Wattage_Total"].ToString(culture));
			ini.IniWriteValue("Data", "Efficiency_Total", profile["Efficiency_Total"].ToString(culture));
			ini.IniWriteValue("Data", "Wattage_in_Total", profile["Wattage_in_Total"].ToString(culture));
			ini.IniWriteValue("Data", "Time_Daily", profile["Time_Daily"].ToString(culture));
			ini.IniWriteValue("Data", "Time_Total", profile["Time_Total"].ToString(culture));
			ini.IniWriteValue("Data", "kWh_Total", profile["kWh_Total"].ToString(culture));
			ini.IniWriteValue("Data", "Pre_Wattage_Total", profile["Pre_Wattage_Total"].ToString(culture));
            if (isFirstTime) {
                for (int i = 7; i >= 0; i--) {
                    string dtStr = dt.AddDays(-i).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
                    ini.IniWriteValue("WeeklyChart", dt.AddDays(-i).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture), profile[dt.AddDays(-i).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture)].ToString() );
                }
            }
            else {
                ini.IniWriteValue("WeeklyChart", dt.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture), profile[dt.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture)].ToString(culture));
            }
		}

        /// <summary>
        /// Removes only the file and leaves the dictionary with its values, so the next RecordRead
        /// finds no file and writes those values into a new one. Failures are logged and not
        /// rethrown.
        /// </summary>
        public void DeleteProfile()
        {
            try
            {
                if (File.Exists(ProfilePath))
                {
                    File.Delete(ProfilePath);
                }
            }
            catch
            (Exception
                e)
            {
                Log.ProLogWriter(
                    "DeleteProfile Exception : "
                    + e.ToString(),
                    false);
            }
        }
        /// <summary>
        /// Clearing makes RecordRead seed zeros, but if the file still holds a Count, RecordRead
        /// loads the stored totals over them. The totals therefore return to zero only when the
        /// file is gone or its Count is empty.
        /// </summary>
        public void ProfileReset()
        {
            try
            {
                if (_Profile != null)
                {
	                _Profile.Clear();
                }
				
                RecordRead();
            }
            catch
            (Exception
                e)
            {
                Log.ProLogWriter(
                    "ProfileReset Exception : "
                    + e.ToString(),
                    false);
            }
        }
    }
	
	/// <summary>
	/// Each constructor that takes an argument sets one property and leaves the other null, and
	/// JsonClass.JavaScriptSerialize omits that null property from the JSON.
	/// </summary>
	public class Profile_CW_Obj {
        public Dictionary<string, ProfileData> dic_profileData { get; set;}
        public CurrentObj currentObj { get; set;}

		public Profile_CW_Obj()
		{
		}
		public Profile_CW_Obj(Dictionary<string, ProfileData> _dicProfileData)
		{
			this.dic_profileData = _dicProfileData;
		}
		public Profile_CW_Obj(CurrentObj _currentObj)
		{
			this.currentObj = _currentObj;
		}
	}
	public class ProfileData {
		public int mode  { get; set;}
		public byte fanDuty { get; set; }

		public ProfileData()
		{
		}
		/// <summary>
		/// fanDuty is a byte, so it holds 0 to 255. Neither value is checked.
		/// </summary>
		public ProfileData(int _fanMode, byte _fanDuty)
		{
			this.mode = _fanMode;
			this.fanDuty = _fanDuty;
		}
	}
	public class CurrentObj {
		public int index { get; set;}
        public int mode { get; set; }
        public byte fanDuty { get; set; }

		public CurrentObj()
		{
		}
		public CurrentObj(int _index, int _fanMode, byte _fanDuty)
		{
			this.index = _index;
			this.mode = _fanMode;
			this.fanDuty = _fanDuty;
		}
	}
}
