/*
 * Loads fan-tuning profiles from a JSON data file and sends the values that fit the current sync
 * mode to the controller through Define_Dll.SendCommand. Parse_SmartFANData must run first. It
 * reads SmartFANv2.dat and keeps records whose _Model equals the platform MKT string. From those
 * records it copies into List_Performance_SmartFAN each device entry whose VGA series or CPU ID
 * pair matches the detected hardware, and falls back to the model's _Base entries when nothing
 * matched. It then trims content by control type. Sync_SmartFANData reads that list and, for each
 * fan, picks the content whose mode fits DataCenter.SyncMode and builds a command string. The
 * bMatch, GetOffset and GetString fields are shared across calls.
 */
using System.Collections.Generic;
using CS_CommonAPI.ExtensionClass;
using CommonExtensions;

namespace API_Dynamic
{
    internal class C_SmartFAN
    {
        /// <summary>
        /// One entry copied from the file data: a control type, the fan names it addresses, and
        /// content items that each carry a mode and a value.
        /// </summary>
        public class StructData_Performance
        {
            /// <summary>
            /// Decides how modes are read in Sync_SmartFANData. Type 11 needs two-digit modes for a
            /// paired v1/v2 command. Types 12 and 13 are compared on the last digit only. Other
            /// types compare the mode exactly.
            /// </summary>
            public int _ControlType;
            public List<string> _FAN;
            public List<StructData_SamrtFAN.StructData_Content> List_Content;
        }

        /// <summary>
        /// Parse_SmartFANData clears this list before filling it, so a parse that finds no file or
        /// no match leaves it empty, and Sync_SmartFANData then sends nothing.
        /// </summary>
        internal List<StructData_Performance> List_Performance_SmartFAN = new List<StructData_Performance>();

        /// <summary>
        /// Points at the entry built most recently; each one is also added to the list, so this
        /// only ever refers to the last one added.
        /// </summary>
        private StructData_Performance Performance_Buffer = null;

        #region //-----Parse_SmartFANData : Parse the SmartFANv2.dat.
        internal void Parse_SmartFANData()
        {
            // Reset here so the _Base fallback below depends only on device matches found during
            // this parse.
            bMatch = false;
            List_Performance_SmartFAN.Clear();

            // The file name is appended directly, so Path_Data must already end with a path
            // separator.
            string sFileData = CS_CommonAPI.C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "SmartFANv2.dat");

            // Content that is empty or only whitespace is handled the same as a missing file: one
            // log line and an empty list.
            if (string.IsNullOrWhiteSpace(sFileData))
            {
                CS_CommonAPI.C_Log.Print("SmartFANv2.dat : File Not Found.");
            }
            else
            {
                // The file holds a JSON array of model records; if deserializing gives null,
                // parsing ends with an empty list.
                StructData_SamrtFAN[] Array_StructData_SamrtFAN = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SamrtFAN[]>(sFileData);

                if (Array_StructData_SamrtFAN != null)
                {
                    for (int i = 0; i < Array_StructData_SamrtFAN.Length; i++)
                    {
                        // Models are compared ignoring case. A later record with the same model is
                        // also processed, unless the _Base fallback below has already ended the
                        // loop.
                        if (Array_StructData_SamrtFAN[i]._Model.Equals(DataCenter.PlatformInfo.MKT, System.StringComparison.OrdinalIgnoreCase))
                        {
                            if (Array_StructData_SamrtFAN[i]._Device != null)
                            {
                                for (int iLoop = 0; iLoop < Array_StructData_SamrtFAN[i]._Device.Count; iLoop++)
                                {
                                    // The VGA check runs only when the entry lists series and at
                                    // least one adapter was detected. Otherwise the entry goes to
                                    // the CPU check instead, so with no adapter data an entry can
                                    // still match by CPU.
                                    if (Array_StructData_SamrtFAN[i]._Device[iLoop]._VGA_Series != null && DataCenter.VGA_Engine.List_VGAData.Count > 0)
                                    {
                                        for (int jLoop = 0; jLoop < Array_StructData_SamrtFAN[i]._Device[iLoop]._VGA_Series.Length; jLoop++)
                                        {
                                            // Substring match ignoring case: series "ABC" matches
                                            // a detected adapter named "Vendor ABC 100". One entry
                                            // is added for each series string that matches, so an
                                            // entry whose two series both match is added twice.
                                            if (DataCenter.VGA_Engine.List_VGAData.FindIndex(x => x.Name.IgnoreCaseIndexOf(Array_StructData_SamrtFAN[i]._Device[iLoop]._VGA_Series[jLoop]) > -1) > -1)
                                            {
                                                if (Array_StructData_SamrtFAN[i]._Device[iLoop]._Content != null)
                                                {
                                                    // New lists are built from the file data so that the
                                                    // RemoveAll trimming below works on this entry's own
                                                    // lists.
                                                    Performance_Buffer = new StructData_Performance
                                                    {
                                                        _ControlType = Array_StructData_SamrtFAN[i]._Device[iLoop]._ControlType,
                                                        _FAN = new List<string>(Array_StructData_SamrtFAN[i]._Device[iLoop]._FAN),
                                                        List_Content = new List<StructData_SamrtFAN.StructData_Content>(Array_StructData_SamrtFAN[i]._Device[iLoop]._Content)
                                                    };
                                                    List_Performance_SmartFAN.Add(Performance_Buffer);
                                                    bMatch = true;
                                                }
                                            }
                                        }
                                    }
                                    else if (Array_StructData_SamrtFAN[i]._Device[iLoop]._CPU != null)
                                    {
                                        for (int jLoop = 0; jLoop < Array_StructData_SamrtFAN[i]._Device[iLoop]._CPU.Length; jLoop++)
                                        {
                                            // Both ID parts must appear in the CPU name, ignoring
                                            // case and in any order. For example, _ID1 "X" and
                                            // _ID2 "500" both match the name "Brand X 500". Each
                                            // matching pair adds its own copy of the entry.
                                            if (DataCenter.PlatformInfo.CPUInfo.Name.IgnoreCaseIndexOf(Array_StructData_SamrtFAN[i]._Device[iLoop]._CPU[jLoop]._ID1) > -1 &&
                                                DataCenter.PlatformInfo.CPUInfo.Name.IgnoreCaseIndexOf(Array_StructData_SamrtFAN[i]._Device[iLoop]._CPU[jLoop]._ID2) > -1)
                                            {
                                                if (Array_StructData_SamrtFAN[i]._Device[iLoop]._Content != null)
                                                {
                                                    Performance_Buffer = new StructData_Performance
                                                    {
                                                        _ControlType = Array_StructData_SamrtFAN[i]._Device[iLoop]._ControlType,
                                                        _FAN = new List<string>(Array_StructData_SamrtFAN[i]._Device[iLoop]._FAN),
                                                        List_Content = new List<StructData_SamrtFAN.StructData_Content>(Array_StructData_SamrtFAN[i]._Device[iLoop]._Content)
                                                    };
                                                    List_Performance_SmartFAN.Add(Performance_Buffer);
                                                    bMatch = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // bMatch is carried across records, so once any record has matched, no
                            // later record's _Base is used. If this record has no _Base, the loop
                            // goes on to the next record.
                            if (!bMatch)
                            {
                                if (Array_StructData_SamrtFAN[i]._Base != null)
                                {
                                    // Every base entry is added, without any hardware check.
                                    for (int iLoop = 0; iLoop < Array_StructData_SamrtFAN[i]._Base.Count; iLoop++)
                                    {
                                        Performance_Buffer = new StructData_Performance
                                        {
                                            _ControlType = Array_StructData_SamrtFAN[i]._Base[iLoop]._ControlType,
                                            _FAN = new List<string>(Array_StructData_SamrtFAN[i]._Base[iLoop]._FAN),
                                            List_Content = new List<StructData_SamrtFAN.StructData_Content>(Array_StructData_SamrtFAN[i]._Base[iLoop]._Content)
                                        };
                                        List_Performance_SmartFAN.Add(Performance_Buffer);
                                    }

                                    // Stops reading records once base entries have been taken, so
                                    // later records for the same model are ignored.
                                    break;
                                }
                            }
                        }
                    }

                    // Runs over all collected entries, including those added from _Base.
                    for (int iLoop = 0; iLoop < List_Performance_SmartFAN.Count; iLoop++)
                    {
                        switch(List_Performance_SmartFAN[iLoop]._ControlType)
                        {
                            // Keeps only modes whose tens digit is 2, using integer division: 21
                            // stays (21/10 = 2) and 31 is removed (31/10 = 3).
                            case 12:
                                List_Performance_SmartFAN[iLoop].List_Content.RemoveAll(x => x._Mode / 10 != 2);
                                break;

                            // Keeps only modes whose tens digit is 3. After trimming, each type 12
                            // or 13 entry holds one family of modes, which is what lets ModeFor
                            // compare just the last digit.
                            case 13:
                                List_Performance_SmartFAN[iLoop].List_Content.RemoveAll(x => x._Mode / 10 != 3);
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        #region //-----Sync_SmartFANData : Sync the SmartFAN data to EC.
        /// <summary>
        /// Index found by the latest FindIndex in Sync_SmartFANData; it is overwritten by each
        /// lookup.
        /// </summary>
        private int GetOffset = -1;
        /// <summary>
        /// Holds the joined v1/v2 command text for type 11 while it is being built.
        /// </summary>
        private string GetString = "";

        /// <summary>
        /// Set by Parse_SmartFANData when any device entry is added; it stops the _Base fallback.
        /// </summary>
        private bool bMatch = false;

        /// <summary>
        /// For types 12 and 13 this returns the last digit, so mode 23 gives 3 and sync mode 1
        /// finds it. Other types return the mode unchanged: type 10 mode 3 stays 3, and a mode of
        /// 23 never equals 1, 2 or 3.
        /// </summary>
        private static int ModeFor(int controlType, int mode)
        {
            return (controlType == 12 || controlType == 13) ? mode % 10 : mode;
        }
        
        /// <summary>
        /// Call after Parse_SmartFANData; it does nothing when the list is empty. SyncMode 3
        /// selects modes 22/32 or last digit 2, SyncMode 1 selects 23/33 or last digit 3, and any
        /// other value selects 21/31 or last digit 1. At most one command is sent per fan name per
        /// entry.
        /// </summary>
        internal void Sync_SmartFANData()
        {
            if (List_Performance_SmartFAN.Count > 0)
            {
                if (DataCenter.SyncMode == 3)
                {
                    for (int iLoop = 0; iLoop < List_Performance_SmartFAN.Count; iLoop++)
                    {
                        for (int jLoop = 0; jLoop < List_Performance_SmartFAN[iLoop]._FAN.Count; jLoop++)
                        {
                            // Type 11 needs both mode 22 and mode 32. If either is missing,
                            // nothing is sent for this fan.
                            if (List_Performance_SmartFAN[iLoop]._ControlType == 11)
                            {
                                GetOffset = List_Performance_SmartFAN[iLoop].List_Content.FindIndex(x => x._Mode == 22);
                                if (GetOffset > -1)
                                {
                                    // The trailing comma separates the v1 part from the v2 part
                                    // appended next, so both go out as one command.
                                    GetString = string.Format(DataCenter.TheCulture, "SetSmartFANv1;{0};0;{1},", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value);
                                    GetOffset = List_Performance_SmartFAN[iLoop].List_Content.FindIndex(x => x._Mode == 32);
                                    if (GetOffset > -1)
                                    {
                                        GetString += string.Format(DataCenter.TheCulture, "SetSmartFANv2;{0};0;{1}", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value);
                                        Define_Dll.SendCommand(GetString);
                                    }
                                }
                            }
                            else
                            {
                                // FindIndex returns only the first matching content, so duplicate
                                // modes after it are ignored.
                                GetOffset = List_Performance_SmartFAN[iLoop].List_Content.FindIndex(x => ModeFor(List_Performance_SmartFAN[iLoop]._ControlType, x._Mode) == 2);
                                if (GetOffset > -1)
                                {
                                    // A name that starts with "SYS" and is longer than three
                                    // characters, such as "SYS1", uses v3. Plain "SYS" or names
                                    // like "CPU" use v0.
                                    if (List_Performance_SmartFAN[iLoop]._FAN[jLoop].IndexOf("SYS") == 0 && List_Performance_SmartFAN[iLoop]._FAN[jLoop].Length > 3)
                                    {
                                        Define_Dll.SendCommand(string.Format(DataCenter.TheCulture, "SetSmartFANv3;{0};0;{1}", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value));
                                    }
                                    else
                                    {
                                        Define_Dll.SendCommand(string.Format(DataCenter.TheCulture, "SetSmartFANv0;{0};0;{1}", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value));
                                    }
                                }
                            }
                        }
                    }
                }
                else if (DataCenter.SyncMode == 1)
                {
                    // Same handling as above, with modes 23 and 33 for type 11 and last digit 3
                    // otherwise.
                    for (int iLoop = 0; iLoop < List_Performance_SmartFAN.Count; iLoop++)
                    {
                        for (int jLoop = 0; jLoop < List_Performance_SmartFAN[iLoop]._FAN.Count; jLoop++)
                        {
                            if (List_Performance_SmartFAN[iLoop]._ControlType == 11)
                            {
                                GetOffset = List_Performance_SmartFAN[iLoop].List_Content.FindIndex(x => x._Mode == 23);
                                if (GetOffset > -1)
                                {
                                    GetString = string.Format(DataCenter.TheCulture, "SetSmartFANv1;{0};0;{1},", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value);
                                    GetOffset = List_Performance_SmartFAN[iLoop].List_Content.FindIndex(x => x._Mode == 33);
                                    if (GetOffset > -1)
                                    {
                                        GetString += string.Format(DataCenter.TheCulture, "SetSmartFANv2;{0};0;{1}", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value);
                                        Define_Dll.SendCommand(GetString);
                                    }
                                }
                            }
                            else
                            {
                                GetOffset = List_Performance_SmartFAN[iLoop].List_Content.FindIndex(x => ModeFor(List_Performance_SmartFAN[iLoop]._ControlType, x._Mode) == 3);
                                if (GetOffset > -1)
                                {
                                    if (List_Performance_SmartFAN[iLoop]._FAN[jLoop].IndexOf("SYS") == 0 && List_Performance_SmartFAN[iLoop]._FAN[jLoop].Length > 3)
                                    {
                                        Define_Dll.SendCommand(string.Format(DataCenter.TheCulture, "SetSmartFANv3;{0};0;{1}", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value));
                                    }
                                    else
                                    {
                                        Define_Dll.SendCommand(string.Format(DataCenter.TheCulture, "SetSmartFANv0;{0};0;{1}", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Any other SyncMode, including 0 or 2, uses modes 21 and 31 for type 11 and
                    // last digit 1 otherwise.
                    for (int iLoop = 0; iLoop < List_Performance_SmartFAN.Count; iLoop++)
                    {
                        for (int jLoop = 0; jLoop < List_Performance_SmartFAN[iLoop]._FAN.Count; jLoop++)
                        {
                            if (List_Performance_SmartFAN[iLoop]._ControlType == 11)
                            {
                                GetOffset = List_Performance_SmartFAN[iLoop].List_Content.FindIndex(x => x._Mode == 21);
                                if (GetOffset > -1)
                                {
                                    GetString = string.Format(DataCenter.TheCulture, "SetSmartFANv1;{0};0;{1},", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value);
                                    GetOffset = List_Performance_SmartFAN[iLoop].List_Content.FindIndex(x => x._Mode == 31);
                                    if (GetOffset > -1)
                                    {
                                        GetString += string.Format(DataCenter.TheCulture, "SetSmartFANv2;{0};0;{1}", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value);
                                        Define_Dll.SendCommand(GetString);
                                    }
                                }
                            }
                            else
                            {
                                // FindIndex returns only the first content whose adjusted mode
                                // equals 1, so duplicates after it are ignored.
                                GetOffset = List_Performance_SmartFAN[iLoop].List_Content.FindIndex(x => ModeFor(List_Performance_SmartFAN[iLoop]._ControlType, x._Mode) == 1);
                                if (GetOffset > -1)
                                {
                                    if (List_Performance_SmartFAN[iLoop]._FAN[jLoop].IndexOf("SYS") == 0 && List_Performance_SmartFAN[iLoop]._FAN[jLoop].Length > 3)
                                    {
                                        Define_Dll.SendCommand(string.Format(DataCenter.TheCulture, "SetSmartFANv3;{0};0;{1}", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value));
                                    }
                                    else
                                    {
                                        Define_Dll.SendCommand(string.Format(DataCenter.TheCulture, "SetSmartFANv0;{0};0;{1}", List_Performance_SmartFAN[iLoop]._FAN[jLoop], List_Performance_SmartFAN[iLoop].List_Content[GetOffset]._Value));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
