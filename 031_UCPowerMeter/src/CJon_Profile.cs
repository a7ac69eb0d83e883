/*
 * Loads the stored power profile from a JSON file, falling back to a backup copy, and flattens
 * each yearly record into a string-to-long dictionary. RecordRead is the single entry point. It
 * resets the typed array, reads the text, deserializes it into StructData_Power records, then
 * rebuilds keyValuePairs with one dictionary per record. Both the typed array and the flattened
 * list stay on the instance after the call for other code to read.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UC_Power_Meter
{
    /// <summary>
    /// Enter your Profile key and Value 
    /// Enter PathName
    /// Enter RecordRead() for Profile Read out
    /// </summary>
    class CJon_Profile
    {
        #region variable define
        static object Recordlocker = new object();
        /// <summary>
        /// The folder sits under the root of the drive that holds the Windows directory, so it
        /// follows that drive rather than being fixed to one drive letter.
        /// </summary>
        static string ProfilePath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Meter\Profile\Profile.cfg", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)));
        /// <summary>
        /// A second copy of the profile, read only when the main file gives back blank text.
        /// </summary>
        static string ProfilePath_bak = string.Format(@"{0}\MSI\PELRAVEL Center\Power Meter\Profile\Profile.cfg.bak", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)));
        static string DailyReportPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Meter\Profile\", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)));
        CultureInfo enCulture = new CultureInfo("en-US");
        #endregion

        #region List define
        /// <summary>
        /// One dictionary per deserialized record, in the same order as Array_StructData_Power. It
        /// is replaced only when a read yields at least one record.
        /// </summary>
        internal List<Dictionary<string, long>> keyValuePairs = new List<Dictionary<string, long>>();
        #endregion

        #region Json define

        internal StructData_Power[] Array_StructData_Power = null;

        #endregion

        /// <summary>
        /// Returns true as soon as non-blank text was read from either file, even if
        /// deserialization gives null or the flattening step later throws. False means both files
        /// were blank or missing, or an exception happened before that point.
        /// </summary>
        internal bool RecordRead()
        {
            bool ret = false;

            try
            {
                if (Array_StructData_Power != null)
                {
                    // Clearing the elements before dropping the reference means code still holding
                    // the old array sees nulls rather than the previous records.
                    Array.Clear(Array_StructData_Power, 0, Array_StructData_Power.Length);
                }

                Array_StructData_Power = null;

                string JsonText = C_File.GetFileContent(ProfilePath);
                // Empty or whitespace-only content is handled the same as a missing file, which is
                // what sends the read over to the backup.
                if (String.IsNullOrWhiteSpace(JsonText))
                {
                    DataCenter.Print("Profile.cfg : File Not Found.");

                    if (File.Exists(ProfilePath_bak))
                    {
                        JsonText = C_File.GetFileContent(ProfilePath_bak);
                        DataCenter.Print("using Profile_bak.cfg");
                    }
                }

                if (!string.IsNullOrWhiteSpace(JsonText))
                {
                    ret = true;

                    Array_StructData_Power = EX_JSON.JSONDeSerializer<StructData_Power[]>(JsonText);

                    // A null or empty result leaves keyValuePairs holding whatever the previous
                    // successful read put there.
                    if (Array_StructData_Power != null && Array_StructData_Power.Length > 0)
                    {
                        keyValuePairs.Clear();
                        keyValuePairs = new List<Dictionary<string, long>>();

                        for (int i = 0; i < Array_StructData_Power.Length; i++)
                        {
                            // This local shadows the field of the same name, which is why the
                            // final add goes through this.keyValuePairs.
                            Dictionary<string, long> keyValuePairs = new Dictionary<string, long>();

                            keyValuePairs.Add("Time_Year", Array_StructData_Power[i]._Time_Year);
                            keyValuePairs.Add("Wattage_Total", Array_StructData_Power[i]._Wattage_Total);
                            keyValuePairs.Add("Time_Total", Array_StructData_Power[i]._Time_Total);

                            if (Array_StructData_Power[i]._DateChart != null)
                            {
                                for (int j = 0; j < Array_StructData_Power[i]._DateChart.Count; j++)
                                {
                                    // Each chart entry adds three keys built from its date string
                                    // D: D, D_Seconds and D_Power. A record with two entries ends
                                    // up with 3 + 2 × 3 = 9 keys. A repeated date string makes Add
                                    // throw, the catch below ends the loop, and the list keeps
                                    // only the records already added.
                                    keyValuePairs.Add(Array_StructData_Power[i]._DateChart[j]._DateTime, Array_StructData_Power[i]._DateChart[j]._Tick);                                    //xaxis 
                                    keyValuePairs.Add(Array_StructData_Power[i]._DateChart[j]._DateTime + "_Seconds", Array_StructData_Power[i]._DateChart[j]._Seconds);                            //SumSeconds 
                                    keyValuePairs.Add(Array_StructData_Power[i]._DateChart[j]._DateTime + "_Power", Array_StructData_Power[i]._DateChart[j]._Power);                                 //yaxit

                                }
                            }
                            this.keyValuePairs.Add(keyValuePairs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the caller learns about them only through a partially
                // filled list.
                DataCenter.Print("Profile add error : " + ex.Message);
            }

            return ret;
        }
    }
}
