/*
 * Keeps fan profiles for the current model in step across the JSON text in DataCenter.ProfileData,
 * two static lists, the live engine settings and an Update command. Parse_SycFANData loads the
 * stored text, creating and sending defaults when nothing usable is stored; Save_SycFANData writes
 * the lists back and sends them. CheckProfile and RestoreProfile compare the live settings with,
 * or reset them from, the stored text; InPut_Profile and Onput_Profile move one content entry in
 * or out. An SDK version test picks a multi-model list format or a single-record one, and on the
 * list path Parse_SycFANData must run before Save_SycFANData or InPut_Profile.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UC_User_Scenario
{
    /// <summary>
    /// Static-only holder, so every caller shares one copy of the loaded profiles through its two
    /// fields and through DataCenter.
    /// </summary>
    internal class C_Json
    {
        /// <summary>
        /// Every stored profile record on the list-format path, normally one per _Model string:
        /// Parse_SycFANData appends a record only when no _Model matches, and Save_SycFANData
        /// replaces the first match. It stays null until Parse_SycFANData runs on that path.
        /// Save_SycFANData and InPut_Profile index it without a null check, so a null here throws
        /// inside their try and only a printed message results. The legacy single-record path never
        /// reads or writes it.
        /// </summary>
        internal static List<StructData_SyncFan> _ArrProfileData = null;
        /// <summary>
        /// Content list of the current model's record, indexed by DataCenter.iCurIndex to pick the
        /// entry that feeds the live settings. It is usually the very same List object as the
        /// Content of a record in _ArrProfileData (assigned by reference, not copied), so replacing
        /// an entry here, as InPut_Profile does, also changes that record and shows up in the next
        /// serialization. Save_SycFANData treats an empty list as nothing loaded and builds
        /// defaults instead.
        /// </summary>
        internal static List<StructData_SyncFan.StructData_Content> List_Profile_SycFAN = new List<StructData_SyncFan.StructData_Content>();

        /// <summary>
        /// The version test sends SDK versions with Minor above 2025, or Minor 2025 and Build 904
        /// or higher, down the multi-model list path; for example Minor 2025 Build 903 takes the
        /// legacy single-record path, while Minor 2026 Build 0 takes the list path. Clear empties
        /// whichever list object List_Profile_SycFAN refers to first, which after an earlier call
        /// can be a Content list shared with a record in _ArrProfileData. If the method then stops
        /// at the null-engine check, on an exception, or on legacy text that parses to null, the
        /// list stays empty.
        /// </summary>
        internal static void Parse_SycFANData()
        {
            //Read and Parse Profile Data every time when loading. Avoid Profile Data loss due to UC_UserScenario instance conflict.

            List_Profile_SycFAN.Clear();
            //8.8.1209.1006+ : Support multiple profiles inside the Profile Data.
            if ((DataCenter.sSDK_Version.Minor > 2025) || (DataCenter.sSDK_Version.Minor == 2025 && DataCenter.sSDK_Version.Build >= 904))
            {
                // Any exception below, such as an iCurIndex outside the stored Content list, a
                // stored array shorter than Enum_Component.Max, or a record whose _Model is null,
                // is caught and only printed, leaving whatever fields were assigned before the
                // throw.
                try
                {
                    // Both engine objects must exist: live settings are copied to and from
                    // SM_CC_Engine_Set and some default branches read the chipset mode from
                    // SM_CC_Engine, so without them nothing is read or changed apart from the
                    // earlier Clear.
                    if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                    {
                        // The text from C_Registry.GetKeyValue for DataCenter.PlatformInfo.CurUser
                        // overwrites DataCenter.ProfileData at once, so CheckProfile and
                        // RestoreProfile later work against this copy even before any save.
                        DataCenter.ProfileData = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Engine\\CW_Data", DataCenter.PlatformInfo.CurUser);
                        // A null, empty or whitespace-only value means nothing is stored and falls
                        // through to the default-building branch at the end, which also stores and
                        // sends the defaults.
                        if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
                        {
                            // Try to parse as List<StructData_SyncFan> first
                            _ArrProfileData = EX_JSON.JSONDeSerializer<List<StructData_SyncFan>>(DataCenter.ProfileData);
                            // A null list result means the text is not in the list format; the
                            // same text is then tried as one StructData_SyncFan record, the shape
                            // the legacy path writes, so stored single-record data is converted
                            // into the list format.
                            if (_ArrProfileData == null)
                            {
                                //backward compatible with old single StructData format
                                var oldData = EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
                                // Single-record parse succeeded: the record is wrapped into a new
                                // one-element list, keeping its content or, when the content is
                                // empty, being replaced by defaults; both routes end by writing
                                // the list format to ProfileData and sending it.
                                if (oldData != null)
                                {
                                    // The new list replaces any _ArrProfileData left from an
                                    // earlier call.
                                    _ArrProfileData = new List<StructData_SyncFan>();
                                    byte[] arrPrfData;
                                    // If old format exists, convert it to new format and set _Model as current PlatformInfo.MKT
                                    if (oldData.Content != null && oldData.Content.Count > 0)
                                    {
                                        // A single record carries no usable model tag, so it is
                                        // stamped with the current model string; Save_SycFANData,
                                        // InPut_Profile, CheckProfile and RestoreProfile find
                                        // records only by _Model.
                                        oldData._Model = DataCenter.PlatformInfo.MKT;
                                        // Adopts the stored list by reference and loads the entry
                                        // at iCurIndex into the live state. Only CurMode,
                                        // CurManualDuty and SmartFAN_Info are copied into
                                        // SM_CC_Engine_Set; the stored CurFan_TempID is not
                                        // applied, so DefFan_TempID keeps its current values. An
                                        // iCurIndex of 3 with a two-entry list throws and lands in
                                        // the catch before anything is sent.
                                        List_Profile_SycFAN = oldData.Content;
                                        DataCenter.iCW_FanMode = List_Profile_SycFAN[DataCenter.iCurIndex]._US_Mode;
                                        DataCenter.ChipsetFanMode = List_Profile_SycFAN[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode;
                                        if (DataCenter.SM_CC_Engine_Set != null)
                                        {
                                            // Array.Copy with a fixed length of Enum_Component.Max
                                            // needs each stored array to hold at least that many
                                            // elements; a shorter or null array throws, and the
                                            // catch stops the conversion before the list is
                                            // written or sent.
                                            Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].CurMode, DataCenter.SM_CC_Engine_Set.CurMode, (int)Enum_Component.Max);
                                            Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].CurManualDuty, DataCenter.SM_CC_Engine_Set.CurManualDuty, (int)Enum_Component.Max);
                                            Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info, DataCenter.SM_CC_Engine_Set.SmartFAN_Info, (int)Enum_Component.Max);
                                        }
                                        // The converted record becomes the only element of the new
                                        // list.
                                        _ArrProfileData.Add(oldData);
                                    }
                                    //Old format has no content. Create default data structure for new format.
                                    else
                                    {
                                        // Stored record had no entries: it is replaced by a fresh
                                        // record built from the live settings, the same way as the
                                        // other default branches.
                                        oldData = new StructData_SyncFan();
                                        // Default US mode is 1 on a DT platform and 2 on any other
                                        // platform type; it is written to DataCenter.iCW_FanMode
                                        // first and then copied into every generated entry.
                                        DataCenter.iCW_FanMode = ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.DT) ? 1 : 2);
                                        oldData._Model = DataCenter.PlatformInfo.MKT;
                                        oldData._Profile = DataCenter.iCurIndex;          //Automatically adjust profile number according to WP mode
                                        oldData.Content = new List<StructData_SyncFan.StructData_Content>();

                                        // Builds one content entry per Enum_FanMode value from
                                        // Cur_Type through Manual_Type inclusive, so the list
                                        // length follows that enum range and iCurIndex has to fall
                                        // inside it for the later index lookups. Every entry
                                        // starts as the same snapshot of the live settings; only
                                        // later edits make them differ.
                                        for (int i = (int)Enum_FanMode.Cur_Type; i <= (int)Enum_FanMode.Manual_Type; i++)
                                        {
                                            StructData_SyncFan.StructData_Content TmpData = new StructData_SyncFan.StructData_Content();    //CMobaSmartFAN data structure
                                            TmpData._US_Mode = DataCenter.iCW_FanMode;
                                            // This branch takes the chipset mode from
                                            // DataCenter.ChipsetFanMode, while the other list-path
                                            // default branches read SM_CC_Engine.ChipsetFanMode.
                                            TmpData._ChipsetFan_Mode_Mode = DataCenter.ChipsetFanMode;
                                            if (DataCenter.SM_CC_Engine_Set != null)
                                            {
                                                // Fresh arrays are allocated before copying so each
                                                // entry owns its own buffers; Array.Copy of
                                                // SmartFAN_Info copies element references if
                                                // Struct_Info_SmartFAN is a class and element values
                                                // if it is a struct.
                                                TmpData.CurMode = new int[(int)Enum_Component.Max];
                                                TmpData.CurManualDuty = new int[(int)Enum_Component.Max];
                                                TmpData.SmartFAN_Info = new Struct_Info_SmartFAN[(int)Enum_Component.Max];
                                                TmpData.CurFan_TempID = new int[(int)Enum_Component.Max];
                                                Array.Copy(DataCenter.SM_CC_Engine_Set.CurMode, TmpData.CurMode, (int)Enum_Component.Max);
                                                Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, TmpData.CurManualDuty, (int)Enum_Component.Max);
                                                Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, TmpData.SmartFAN_Info, (int)Enum_Component.Max);
                                                // Temperature sources are stored as ints taken from
                                                // DefFan_TempID, starting at Enum_Component.CPU; any
                                                // slots below CPU keep the array default of 0.
                                                for (int j = (int)Enum_Component.CPU; j < (int)Enum_Component.Max; j++)
                                                {
                                                    TmpData.CurFan_TempID[j] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[j];
                                                }
                                            }
                                            oldData.Content.Add(TmpData);
                                        }

                                        // The default content becomes the current list and the
                                        // only record of the new list.
                                        List_Profile_SycFAN = oldData.Content;
                                        _ArrProfileData.Add(oldData);
                                    }

                                    // Update DataCenter.ProfileData to new format
                                    DataCenter.ProfileData = EX_JSON.JSONSerializer(_ArrProfileData);

                                    //Send new version of Profile Data to EC 
                                    arrPrfData = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(_ArrProfileData));
                                    // The command buffer keeps its first 6 bytes (Array.Resize
                                    // preserves elements up to the new length and creates the
                                    // array if it was null) and receives the UTF-8 JSON from
                                    // offset 6. For a 120-byte JSON string the buffer becomes 126
                                    // bytes with the JSON at indexes 6 through 125; bytes of a
                                    // longer earlier payload are cut off, not left behind.
                                    System.Array.Resize(ref DataCenter.CMD_Set_Engine_Setting, 6 + arrPrfData.Length);
                                    Array.Copy(arrPrfData, 0, DataCenter.CMD_Set_Engine_Setting, 6, arrPrfData.Length);
                                    // The whole list, every model's record, goes out with the
                                    // Update command, not just the current model's.
                                    C_Client.SendData((int)XPlatform.Enum_CMD.Update, DataCenter.CMD_Set_Engine_Setting);
                                }
                                //Not exist in both old and new format. Create default data structure for new format.
                                else
                                {
                                    // Neither format parsed: the stored text is dropped and
                                    // replaced by a fresh default list holding one record for the
                                    // current model.
                                    _ArrProfileData = new List<StructData_SyncFan>();
                                    oldData = new StructData_SyncFan();
                                    DataCenter.iCW_FanMode = ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.DT) ? 1 : 2);
                                    byte[] arrPrfData;
                                    oldData._Model = DataCenter.PlatformInfo.MKT;
                                    oldData._Profile = DataCenter.iCurIndex;          //Automatically adjust profile number according to WP mode
                                    oldData.Content = new List<StructData_SyncFan.StructData_Content>();

                                    for (int i = (int)Enum_FanMode.Cur_Type; i <= (int)Enum_FanMode.Manual_Type; i++)
                                    {
                                        StructData_SyncFan.StructData_Content TmpData = new StructData_SyncFan.StructData_Content();    //CMobaSmartFAN data structure
                                        TmpData._US_Mode = DataCenter.iCW_FanMode;
                                        // DataCenter.ChipsetFanMode itself is not updated in this
                                        // branch, unlike DataCenter.iCW_FanMode.
                                        TmpData._ChipsetFan_Mode_Mode = DataCenter.SM_CC_Engine.ChipsetFanMode;
                                        if (DataCenter.SM_CC_Engine_Set != null)
                                        {
                                            TmpData.CurMode = new int[(int)Enum_Component.Max];
                                            TmpData.CurManualDuty = new int[(int)Enum_Component.Max];
                                            TmpData.SmartFAN_Info = new Struct_Info_SmartFAN[(int)Enum_Component.Max];
                                            TmpData.CurFan_TempID = new int[(int)Enum_Component.Max];

                                            Array.Copy(DataCenter.SM_CC_Engine_Set.CurMode, TmpData.CurMode, (int)Enum_Component.Max);
                                            Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, TmpData.CurManualDuty, (int)Enum_Component.Max);
                                            Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, TmpData.SmartFAN_Info, (int)Enum_Component.Max);

                                            for (int j = (int)Enum_Component.CPU; j < (int)Enum_Component.Max; j++)
                                            {
                                                TmpData.CurFan_TempID[j] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[j];
                                            }
                                        }
                                        oldData.Content.Add(TmpData);
                                    }

                                    List_Profile_SycFAN = oldData.Content;
                                    _ArrProfileData.Add(oldData);

                                    // Update DataCenter.ProfileData to new format (always update)
                                    DataCenter.ProfileData = EX_JSON.JSONSerializer(_ArrProfileData);

                                    //Send new version of Profile Data to EC 
                                    arrPrfData = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(_ArrProfileData));
                                    System.Array.Resize(ref DataCenter.CMD_Set_Engine_Setting, 6 + arrPrfData.Length);
                                    Array.Copy(arrPrfData, 0, DataCenter.CMD_Set_Engine_Setting, 6, arrPrfData.Length);
                                    C_Client.SendData((int)XPlatform.Enum_CMD.Update, DataCenter.CMD_Set_Engine_Setting);
                                }
                            }
                            else
                            {
                                // List format parsed: the first record whose _Model equals
                                // DataCenter.PlatformInfo.MKT supplies the current content. When a
                                // match is found nothing is written back or sent, and ProfileData
                                // keeps the text just read.
                                bool bFind = false;
                                //Check if there're any Profile Data with current model, and parse current profile content to List_Profile_SycFAN for further use. (For those refresh UI in SetBtnSelect)
                                for (int i = 0; i < _ArrProfileData.Count; i++)
                                {
                                    // A record with a null _Model throws here and ends the whole
                                    // parse in the catch; records after it are not examined.
                                    if (_ArrProfileData[i]._Model.Equals(DataCenter.PlatformInfo.MKT))
                                    {
                                        bFind = true;

                                        List_Profile_SycFAN = _ArrProfileData[i].Content;
                                        // The entry at iCurIndex drives the live state; for
                                        // example iCurIndex 1 loads the second entry's US mode,
                                        // chipset mode, modes, duties and SmartFAN tables.
                                        DataCenter.iCW_FanMode = List_Profile_SycFAN[DataCenter.iCurIndex]._US_Mode;
                                        DataCenter.ChipsetFanMode = List_Profile_SycFAN[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode;
                                        if (DataCenter.SM_CC_Engine_Set != null)
                                        {
                                            Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].CurMode, DataCenter.SM_CC_Engine_Set.CurMode, (int)Enum_Component.Max);
                                            Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].CurManualDuty, DataCenter.SM_CC_Engine_Set.CurManualDuty, (int)Enum_Component.Max);
                                            Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info, DataCenter.SM_CC_Engine_Set.SmartFAN_Info, (int)Enum_Component.Max);
                                        }
                                        // Only the first matching record is used; later records
                                        // with the same model are ignored.
                                        break;
                                    }
                                }

                                //If there's no Profile Data with current model, create a new default Profile Data with current model and add it to _ArrProfileData.
                                if (!bFind)
                                {
                                    // No record for this model: a default one is appended, so
                                    // records of other models already in the list are kept and
                                    // sent along with it.
                                    StructData_SyncFan tmpProfileData = new StructData_SyncFan();
                                    DataCenter.iCW_FanMode = ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.DT) ? 1 : 2);
                                    tmpProfileData._Model = DataCenter.PlatformInfo.MKT;
                                    tmpProfileData._Profile = DataCenter.iCurIndex;          //Automatically adjust profile number according to WP mode
                                    tmpProfileData.Content = new List<StructData_SyncFan.StructData_Content>();
                                    byte[] arrPrfData;

                                    for (int i = (int)Enum_FanMode.Cur_Type; i <= (int)Enum_FanMode.Manual_Type; i++)
                                    {
                                        StructData_SyncFan.StructData_Content TmpData = new StructData_SyncFan.StructData_Content();    //CMobaSmartFAN data structure
                                        TmpData._US_Mode = DataCenter.iCW_FanMode;
                                        TmpData._ChipsetFan_Mode_Mode = DataCenter.SM_CC_Engine.ChipsetFanMode;
                                        if (DataCenter.SM_CC_Engine_Set != null)
                                        {
                                            TmpData.CurMode = new int[(int)Enum_Component.Max];
                                            TmpData.CurManualDuty = new int[(int)Enum_Component.Max];
                                            TmpData.SmartFAN_Info = new Struct_Info_SmartFAN[(int)Enum_Component.Max];
                                            TmpData.CurFan_TempID = new int[(int)Enum_Component.Max];

                                            Array.Copy(DataCenter.SM_CC_Engine_Set.CurMode, TmpData.CurMode, (int)Enum_Component.Max);
                                            Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, TmpData.CurManualDuty, (int)Enum_Component.Max);
                                            Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, TmpData.SmartFAN_Info, (int)Enum_Component.Max);

                                            for (int j = (int)Enum_Component.CPU; j < (int)Enum_Component.Max; j++)
                                            {
                                                TmpData.CurFan_TempID[j] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[j];
                                            }
                                        }
                                        tmpProfileData.Content.Add(TmpData);
                                    }

                                    List_Profile_SycFAN = tmpProfileData.Content;
                                    _ArrProfileData.Add(tmpProfileData);

                                    // Update DataCenter.ProfileData to new format (always update)
                                    DataCenter.ProfileData = EX_JSON.JSONSerializer(_ArrProfileData);

                                    //Send new version of Profile Data to EC 
                                    arrPrfData = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(_ArrProfileData));
                                    System.Array.Resize(ref DataCenter.CMD_Set_Engine_Setting, 6 + arrPrfData.Length);
                                    Array.Copy(arrPrfData, 0, DataCenter.CMD_Set_Engine_Setting, 6, arrPrfData.Length);
                                    C_Client.SendData((int)XPlatform.Enum_CMD.Update, DataCenter.CMD_Set_Engine_Setting);
                                }
                            }
                        }
                        else
                        {
                            // Nothing stored at all: a one-record default list is created, stored
                            // in ProfileData and sent, so ProfileData holds list-format text from
                            // here on.
                            _ArrProfileData = new List<StructData_SyncFan>();
                            StructData_SyncFan oldData = new StructData_SyncFan();
                            DataCenter.iCW_FanMode = ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.DT) ? 1 : 2);
                            byte[] arrPrfData;
                            oldData._Model = DataCenter.PlatformInfo.MKT;
                            oldData._Profile = DataCenter.iCurIndex;          //Automatically adjust profile number according to WP mode
                            oldData.Content = new List<StructData_SyncFan.StructData_Content>();

                            for (int i = (int)Enum_FanMode.Cur_Type; i <= (int)Enum_FanMode.Manual_Type; i++)
                            {
                                StructData_SyncFan.StructData_Content TmpData = new StructData_SyncFan.StructData_Content();    //CMobaSmartFAN data structure
                                TmpData._US_Mode = DataCenter.iCW_FanMode;
                                TmpData._ChipsetFan_Mode_Mode = DataCenter.SM_CC_Engine.ChipsetFanMode;
                                if (DataCenter.SM_CC_Engine_Set != null)
                                {
                                    TmpData.CurMode = new int[(int)Enum_Component.Max];
                                    TmpData.CurManualDuty = new int[(int)Enum_Component.Max];
                                    TmpData.SmartFAN_Info = new Struct_Info_SmartFAN[(int)Enum_Component.Max];
                                    TmpData.CurFan_TempID = new int[(int)Enum_Component.Max];
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.CurMode, TmpData.CurMode, (int)Enum_Component.Max);
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, TmpData.CurManualDuty, (int)Enum_Component.Max);
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, TmpData.SmartFAN_Info, (int)Enum_Component.Max);
                                    for (int j = (int)Enum_Component.CPU; j < (int)Enum_Component.Max; j++)
                                    {
                                        TmpData.CurFan_TempID[j] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[j];
                                    }
                                }
                                oldData.Content.Add(TmpData);
                            }

                            List_Profile_SycFAN = oldData.Content;
                            _ArrProfileData.Add(oldData);

                            // Update DataCenter.ProfileData to new format (always update)
                            DataCenter.ProfileData = EX_JSON.JSONSerializer(_ArrProfileData);

                            //Send new version of Profile Data to EC 
                            arrPrfData = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(_ArrProfileData));
                            System.Array.Resize(ref DataCenter.CMD_Set_Engine_Setting, 6 + arrPrfData.Length);
                            Array.Copy(arrPrfData, 0, DataCenter.CMD_Set_Engine_Setting, 6, arrPrfData.Length);
                            C_Client.SendData((int)XPlatform.Enum_CMD.Update, DataCenter.CMD_Set_Engine_Setting);
                        }
                    }
                    else
                    {
                        // Printed when either engine object is missing; the fields keep whatever
                        // the earlier Clear left.
                        DataCenter.Print("SM_CC_Engine is null");
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are only logged, so a caller sees a failed parse only through an
                    // empty List_Profile_SycFAN or partly updated fields.
                    DataCenter.Print("Parse_SycFANData : " + ex.Message);
                }
            }
            else
            {
                // Legacy path: the stored text is one StructData_SyncFan record with no model
                // list, and _ArrProfileData is left untouched.
                try
                {
                    if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                    {
                        DataCenter.ProfileData = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Engine\\CW_Data", DataCenter.PlatformInfo.CurUser);
                        if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
                        {
                            // The text is parsed only as a single record; a null result leaves
                            // List_Profile_SycFAN empty and sends nothing, because no else branch
                            // handles it.
                            StructData_SyncFan _mobaSmartFANData = EX_JSON.JSONDeSerializer<StructData_SyncFan >(DataCenter.ProfileData);
                            if (_mobaSmartFANData != null)
                            {
                                // A stored record with entries is used as it is; one with a null
                                // or empty Content gets defaults, which are then sent and stored.
                                if (_mobaSmartFANData.Content != null && _mobaSmartFANData.Content.Count > 0)
                                {
                                    // Same loading as the list path: content adopted by reference,
                                    // the iCurIndex entry applied to iCW_FanMode, ChipsetFanMode
                                    // and three live arrays, and nothing sent.
                                    List_Profile_SycFAN = _mobaSmartFANData.Content;
                                    DataCenter.iCW_FanMode = List_Profile_SycFAN[DataCenter.iCurIndex]._US_Mode;
                                    DataCenter.ChipsetFanMode = List_Profile_SycFAN[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode;
                                    if (DataCenter.SM_CC_Engine_Set != null)
                                    {
                                        Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].CurMode, DataCenter.SM_CC_Engine_Set.CurMode, (int)Enum_Component.Max);
                                        Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].CurManualDuty, DataCenter.SM_CC_Engine_Set.CurManualDuty, (int)Enum_Component.Max);
                                        Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info, DataCenter.SM_CC_Engine_Set.SmartFAN_Info, (int)Enum_Component.Max);
                                    }
                                }
                                else
                                {
                                    // Empty stored content is replaced by defaults; this record
                                    // gets no _Model, which the single-record format does not look
                                    // at.
                                    _mobaSmartFANData = new StructData_SyncFan();
                                    DataCenter.iCW_FanMode = ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.DT) ? 1 : 2);
                                    _mobaSmartFANData._Profile = DataCenter.iCurIndex;          //Automatically adjust profile number according to WP mode
                                    _mobaSmartFANData.Content = new List<StructData_SyncFan.StructData_Content>();

                                    for (int i = (int)Enum_FanMode.Cur_Type; i <= (int)Enum_FanMode.Manual_Type; i++)
                                    {
                                        StructData_SyncFan.StructData_Content TmpData = new StructData_SyncFan.StructData_Content();    //CMobaSmartFAN data structure
                                        TmpData._US_Mode = DataCenter.iCW_FanMode;
                                        TmpData._ChipsetFan_Mode_Mode = DataCenter.ChipsetFanMode;
                                        if (DataCenter.SM_CC_Engine_Set != null)
                                        {
                                            TmpData.CurMode = new int[(int)Enum_Component.Max];
                                            TmpData.CurManualDuty = new int[(int)Enum_Component.Max];
                                            TmpData.SmartFAN_Info = new Struct_Info_SmartFAN[(int)Enum_Component.Max];
                                            TmpData.CurFan_TempID = new int[(int)Enum_Component.Max];
                                            Array.Copy(DataCenter.SM_CC_Engine_Set.CurMode, TmpData.CurMode, (int)Enum_Component.Max);
                                            Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, TmpData.CurManualDuty, (int)Enum_Component.Max);
                                            Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, TmpData.SmartFAN_Info, (int)Enum_Component.Max);
                                            for (int j = (int)Enum_Component.CPU; j < (int)Enum_Component.Max; j++)
                                            {
                                                TmpData.CurFan_TempID[j] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[j];
                                            }
                                        }
                                        _mobaSmartFANData.Content.Add(TmpData);
                                    }

                                    List_Profile_SycFAN = _mobaSmartFANData.Content;

                                    //Add EC Command for Fan Profile
                                    byte[] arrPrfData = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(_mobaSmartFANData));
                                    // Here the single record, not a list, is framed behind the 6
                                    // kept bytes and sent; ProfileData is set afterwards from a
                                    // second serialization of the same object.
                                    System.Array.Resize(ref DataCenter.CMD_Set_Engine_Setting, 6 + arrPrfData.Length);
                                    Array.Copy(arrPrfData, 0, DataCenter.CMD_Set_Engine_Setting, 6, arrPrfData.Length);
                                    C_Client.SendData((int)XPlatform.Enum_CMD.Update, DataCenter.CMD_Set_Engine_Setting);

                                    // ProfileData ends up holding single-record JSON, the format
                                    // this path reads back.
                                    DataCenter.ProfileData = EX_JSON.JSONSerializer(_mobaSmartFANData);
                                }
                            }
                        }
                        else
                        {
                            // No stored profile data — create a default profile and save it
                            StructData_SyncFan _mobaSmartFANData = new StructData_SyncFan();
                            // Nothing stored: defaults are built and sent just as in the
                            // empty-content branch above, but with the chipset mode read from
                            // SM_CC_Engine.
                            DataCenter.iCW_FanMode = ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.DT) ? 1 : 2);
                            _mobaSmartFANData._Profile = DataCenter.iCurIndex;
                            _mobaSmartFANData.Content = new List<StructData_SyncFan.StructData_Content>();

                            for (int i = (int)Enum_FanMode.Cur_Type; i <= (int)Enum_FanMode.Manual_Type; i++)
                            {
                                StructData_SyncFan.StructData_Content TmpData = new StructData_SyncFan.StructData_Content();    //CMobaSmartFAN data structure
                                TmpData._US_Mode = DataCenter.iCW_FanMode;
                                TmpData._ChipsetFan_Mode_Mode = DataCenter.SM_CC_Engine.ChipsetFanMode;
                                if (DataCenter.SM_CC_Engine_Set != null)
                                {
                                    TmpData.CurMode = new int[(int)Enum_Component.Max];
                                    TmpData.CurManualDuty = new int[(int)Enum_Component.Max];
                                    TmpData.SmartFAN_Info = new Struct_Info_SmartFAN[(int)Enum_Component.Max];
                                    TmpData.CurFan_TempID = new int[(int)Enum_Component.Max];
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.CurMode, TmpData.CurMode, (int)Enum_Component.Max);
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, TmpData.CurManualDuty, (int)Enum_Component.Max);
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, TmpData.SmartFAN_Info, (int)Enum_Component.Max);
                                    for (int j = (int)Enum_Component.CPU; j < (int)Enum_Component.Max; j++)
                                    {
                                        TmpData.CurFan_TempID[j] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[j];
                                    }
                                }
                                _mobaSmartFANData.Content.Add(TmpData);
                            }

                            List_Profile_SycFAN = _mobaSmartFANData.Content;
                            // Same framing as elsewhere: buffer length becomes 6 plus the JSON
                            // byte count, with the UTF-8 JSON from offset 6.
                            byte[] arrPrfData = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(_mobaSmartFANData));
                            System.Array.Resize(ref DataCenter.CMD_Set_Engine_Setting, 6 + arrPrfData.Length);
                            Array.Copy(arrPrfData, 0, DataCenter.CMD_Set_Engine_Setting, 6, arrPrfData.Length);
                            C_Client.SendData((int)XPlatform.Enum_CMD.Update, DataCenter.CMD_Set_Engine_Setting);

                            DataCenter.ProfileData = EX_JSON.JSONSerializer(_mobaSmartFANData);
                        }
                    }
                    else
                    {
                        DataCenter.Print("SM_CC_Engine is null");
                    }
                }
                catch (Exception ex)
                {
                    // Same logging-only handling as on the list path.
                    DataCenter.Print("Parse_SycFANData : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// save current output as a string and send it to the EC
        /// </summary>
        internal static void Save_SycFANData(bool bprofile = true)
        {
            //8.8.1209.1006+ : Support multiple profiles inside the Profile Data.
            if ((DataCenter.sSDK_Version.Minor > 2025) || (DataCenter.sSDK_Version.Minor == 2025 && DataCenter.sSDK_Version.Build >= 904))
            {
                // Every save builds a new record and serializes it. bprofile only matters when a
                // loaded list exists: true stamps _Profile with iCurIndex, false leaves the
                // default _Profile of a fresh StructData_SyncFan. Nothing here writes the
                // registry; only DataCenter.ProfileData and the sent command change.
                try
                {
                    if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                    {
                        // The new record is tagged with the current model and later replaces the
                        // stored one, so the stored record's _Profile, for instance, is lost when
                        // bprofile is false and a loaded list exists.
                        StructData_SyncFan _mobaSmartFANData = new StructData_SyncFan();
                        _mobaSmartFANData._Model = DataCenter.PlatformInfo.MKT;
                        // A loaded, non-empty List_Profile_SycFAN is reused by reference. The live
                        // SM_CC_Engine_Set values are not copied into it here; what is saved is
                        // whatever its entries already hold.
                        if (List_Profile_SycFAN != null && List_Profile_SycFAN.Count > 0)
                        {
                            if (bprofile)
                                _mobaSmartFANData._Profile = DataCenter.iCurIndex;          //Automatically adjust profile number according to WP mode
                            _mobaSmartFANData.Content = List_Profile_SycFAN;
                        }
                        else
                        {
                            // No loaded list: defaults are built from the live settings with US
                            // mode 1 on DT and 2 elsewhere written straight into each entry;
                            // unlike Parse_SycFANData, DataCenter.iCW_FanMode is left unchanged
                            // and List_Profile_SycFAN is not pointed at the new list.
                            _mobaSmartFANData._Profile = DataCenter.iCurIndex;          //Automatically adjust profile number according to WP mode
                            _mobaSmartFANData.Content = new List<StructData_SyncFan.StructData_Content>();

                            // One default entry per Enum_FanMode value from Cur_Type to
                            // Manual_Type, each a snapshot of the live settings.
                            for (int i = (int)Enum_FanMode.Cur_Type; i <= (int)Enum_FanMode.Manual_Type; i++)
                            {
                                StructData_SyncFan.StructData_Content TmpData = new StructData_SyncFan.StructData_Content();    //CMobaSmartFAN data structure
                                TmpData._US_Mode = ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.DT) ? 1 : 2);
                                TmpData._ChipsetFan_Mode_Mode = DataCenter.ChipsetFanMode;
                                if (DataCenter.SM_CC_Engine_Set != null)
                                {
                                    TmpData.CurMode = new int[(int)Enum_Component.Max];
                                    TmpData.CurManualDuty = new int[(int)Enum_Component.Max];
                                    TmpData.SmartFAN_Info = new Struct_Info_SmartFAN[(int)Enum_Component.Max];
                                    TmpData.CurFan_TempID = new int[(int)Enum_Component.Max];
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.CurMode, TmpData.CurMode, (int)Enum_Component.Max);
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, TmpData.CurManualDuty, (int)Enum_Component.Max);
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, TmpData.SmartFAN_Info, (int)Enum_Component.Max);
                                    for (int j = (int)Enum_Component.CPU; j < (int)Enum_Component.Max; j++)
                                    {
                                        TmpData.CurFan_TempID[j] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[j];
                                    }
                                }
                                _mobaSmartFANData.Content.Add(TmpData);
                            }
                        }

                        // Try update existing Profile Data by matching _Model, if not found, add new one
                        bool bExist = false;
                        // _ArrProfileData must already exist; Parse_SycFANData sets it in every
                        // list-path branch that passes its null-engine check and doesn't throw
                        // first, otherwise Count throws here and only a message is printed. With
                        // records for models A and B and MKT equal to B, index 1 is swapped and A
                        // is kept.
                        for (int i = 0; i < _ArrProfileData.Count; i++)
                        {
                            // A null _Model in any record before the match throws before the match
                            // is reached.
                            if (_ArrProfileData[i]._Model.Equals(DataCenter.PlatformInfo.MKT))
                            {
                                bExist = true;
                                // The matched record is replaced by the new object, so its old
                                // Content list stays referenced only if it is the same list as
                                // List_Profile_SycFAN.
                                _ArrProfileData[i] = _mobaSmartFANData;
                                break;
                            }
                        }
                        if (!bExist)
                        {
                            // With no match the record is appended, so the list grows by one
                            // model.
                            _ArrProfileData.Add(_mobaSmartFANData);
                        }
                        // ProfileData and the sent payload are both serialized from the same list
                        // at the same point.
                        DataCenter.ProfileData = CS_CommonAPI.EX_JSON.JSONSerializer(_ArrProfileData);

                        //Send new version of Profile Data to EC 
                        byte[] arrPrfData = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(_ArrProfileData));
                        // Same framing as in Parse_SycFANData: the first 6 bytes of
                        // CMD_Set_Engine_Setting are kept and the UTF-8 JSON follows from offset
                        // 6.
                        System.Array.Resize(ref DataCenter.CMD_Set_Engine_Setting, 6 + arrPrfData.Length);
                        Array.Copy(arrPrfData, 0, DataCenter.CMD_Set_Engine_Setting, 6, arrPrfData.Length);
                        C_Client.SendData((int)XPlatform.Enum_CMD.Update, DataCenter.CMD_Set_Engine_Setting);
                    }
                    else
                    {
                        DataCenter.Print("SM_CC_Engine is null");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("Save_SycFANData : " + ex.Message);
                }
            }
            else
            {
                // Legacy save: one record without a model tag replaces the whole stored text,
                // since this format holds no other model's data.
                try
                {
                    if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                    {
                        StructData_SyncFan _mobaSmartFANData = new StructData_SyncFan();
                        if (List_Profile_SycFAN != null && List_Profile_SycFAN.Count > 0)
                        {
                            if (bprofile)
                                _mobaSmartFANData._Profile = DataCenter.iCurIndex;          //Automatically adjust profile number according to WP mode
                            // As on the list path, the loaded list is saved as it stands, by
                            // reference.
                            _mobaSmartFANData.Content = List_Profile_SycFAN;
                        }
                        else
                        {
                            // No loaded list: a default record is built; unlike the list path it
                            // carries no _Model, matching the single-record format.
                            _mobaSmartFANData._Profile = DataCenter.iCurIndex;          //Automatically adjust profile number according to WP mode
                            _mobaSmartFANData.Content = new List<StructData_SyncFan.StructData_Content>();

                            for (int i = (int)Enum_FanMode.Cur_Type; i <= (int)Enum_FanMode.Manual_Type; i++)
                            {
                                StructData_SyncFan.StructData_Content TmpData = new StructData_SyncFan.StructData_Content();    //CMobaSmartFAN data structure
                                TmpData._US_Mode = ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.DT) ? 1 : 2);
                                TmpData._ChipsetFan_Mode_Mode = DataCenter.ChipsetFanMode;
                                if (DataCenter.SM_CC_Engine_Set != null)
                                {
                                    TmpData.CurMode = new int[(int)Enum_Component.Max];
                                    TmpData.CurManualDuty = new int[(int)Enum_Component.Max];
                                    TmpData.SmartFAN_Info = new Struct_Info_SmartFAN[(int)Enum_Component.Max];
                                    TmpData.CurFan_TempID = new int[(int)Enum_Component.Max];
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.CurMode, TmpData.CurMode, (int)Enum_Component.Max);
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, TmpData.CurManualDuty, (int)Enum_Component.Max);
                                    Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, TmpData.SmartFAN_Info, (int)Enum_Component.Max);
                                    for (int j = (int)Enum_Component.CPU; j < (int)Enum_Component.Max; j++)
                                    {
                                        TmpData.CurFan_TempID[j] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[j];
                                    }
                                }
                                _mobaSmartFANData.Content.Add(TmpData);
                            }
                        }

                        //Add EC Command for Fan Profile
                        byte[] arrPrfData = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(_mobaSmartFANData));
                        System.Array.Resize(ref DataCenter.CMD_Set_Engine_Setting, 6 + arrPrfData.Length);
                        Array.Copy(arrPrfData, 0, DataCenter.CMD_Set_Engine_Setting, 6, arrPrfData.Length);
                        C_Client.SendData((int)XPlatform.Enum_CMD.Update, DataCenter.CMD_Set_Engine_Setting);

                        // ProfileData is set after the send on this path and before it on the list
                        // path; the text is the same, but here a throwing send leaves ProfileData
                        // unchanged.
                        DataCenter.ProfileData = EX_JSON.JSONSerializer(_mobaSmartFANData);
                    }
                    else
                    {
                        DataCenter.Print("SM_CC_Engine is null");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("Save_SycFANData : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Input as a string, parse it to JSON format, and store it into c#
        /// </summary>
        /// <param name="sInPut">string</param>
        internal static void InPut_Profile(string sInPut = "")
        {
            // Imports one content entry into the current profile slot. On the list path the text
            // must be model, then ';', then JSON, the form Onput_Profile produces there; on the
            // legacy path it is bare JSON. Nothing is saved or sent here: ProfileData and the
            // command buffer stay as they were, while List_Profile_SycFAN and the live settings
            // take the new values.
            if ((DataCenter.sSDK_Version.Minor > 2025) || (DataCenter.sSDK_Version.Minor == 2025 && DataCenter.sSDK_Version.Build >= 904))
            {
                try
                {
                    // Null or empty input returns without any message.
                    if (!string.IsNullOrEmpty(sInPut))
                    {
                        if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                        {
                            // Input format : model;json content
                            string tmpModel, tmpData;
                            // Splits at the first ';' only, so a semicolon inside the JSON stays
                            // in tmpData. For example "M1; {json} " gives tmpModel "M1" and
                            // tmpData "{json}" after trimming.
                            int iSplit = sInPut.IndexOf(';');
                            if (iSplit >= 0)
                            {
                                tmpModel = sInPut.Substring(0, iSplit).Trim();
                                tmpData = sInPut.Substring(iSplit + 1).Trim();
                            }
                            else
                            {
                                // With no ';' the whole text is taken as a model and tmpData is
                                // null, so the loop below never applies anything.
                                tmpModel = sInPut.Trim();
                                tmpData = null;
                            }

                            // match the model from the list, apply the content to the current profile
                            for (int i = 0; i < _ArrProfileData.Count; i++)
                            {
                                // The model must match a record already in _ArrProfileData; an
                                // unknown model is ignored without a message. The match only gates
                                // the import: the data always goes into List_Profile_SycFAN, the
                                // list loaded for the current model, not into the matched record's
                                // own Content. There is no break after success, so duplicate
                                // records for the model repeat the same assignment.
                                if (_ArrProfileData[i]._Model.Equals(tmpModel) && !string.IsNullOrEmpty(tmpData))
                                {
                                    // Parses the JSON as one content entry; a null result prints a
                                    // message and the break stops the search.
                                    StructData_SyncFan.StructData_Content tmpMKTdata = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan.StructData_Content>(tmpData);
                                    if (tmpMKTdata == null)
                                    {
                                        DataCenter.Print("InPut_Profile : invalid profile data");
                                        break;
                                    }

                                    // Replaces the entry at iCurIndex, which must already exist;
                                    // an index equal to or above the list count throws and is
                                    // caught. Because the list is usually shared with a record in
                                    // _ArrProfileData, a later Save_SycFANData writes this
                                    // imported entry out.
                                    List_Profile_SycFAN[DataCenter.iCurIndex] = tmpMKTdata;
                                    DataCenter.iCW_FanMode = List_Profile_SycFAN[DataCenter.iCurIndex]._US_Mode;
                                    DataCenter.ChipsetFanMode = List_Profile_SycFAN[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode;
                                    if (DataCenter.SM_CC_Engine_Set != null)
                                    {
                                        Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].CurMode, DataCenter.SM_CC_Engine_Set.CurMode, (int)Enum_Component.Max);
                                        Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].CurManualDuty, DataCenter.SM_CC_Engine_Set.CurManualDuty, (int)Enum_Component.Max);
                                        Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info, DataCenter.SM_CC_Engine_Set.SmartFAN_Info, (int)Enum_Component.Max);
                                        for (int j = (int)Enum_Component.CPU; j < (int)Enum_Component.Max; j++)
                                        {
                                            // Unlike Parse_SycFANData, import also restores the
                                            // temperature sources: each int from CPU up to Max is
                                            // cast back to Temperature_ID. A null CurFan_TempID in
                                            // the imported JSON throws here, after the other
                                            // arrays have already been copied.
                                            DataCenter.SM_CC_Engine_Set.DefFan_TempID[j] = (CS_CommonAPI.Temperature_ID)List_Profile_SycFAN[DataCenter.iCurIndex].CurFan_TempID[j];
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            DataCenter.Print("SM_CC_Engine is null");
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("InPut_Profile : " + ex.Message);
                }
            }
            else
            {
                try
                {
                    if (!string.IsNullOrEmpty(sInPut))
                    {
                        if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                        {
                            // Legacy import: the whole input is parsed as one content entry, with
                            // no model prefix on this path.
                            StructData_SyncFan.StructData_Content tmpData = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan.StructData_Content>(sInPut);
                            if (tmpData == null)
                            {
                                DataCenter.Print("InPut_Profile : invalid profile data");
                                return;
                            }
                            // Same replacement and live-state copy as the list path, temperature
                            // sources included; List_Profile_SycFAN must already hold an entry at
                            // iCurIndex.
                            List_Profile_SycFAN[DataCenter.iCurIndex] = tmpData;
                            DataCenter.iCW_FanMode = List_Profile_SycFAN[DataCenter.iCurIndex]._US_Mode;
                            DataCenter.ChipsetFanMode = List_Profile_SycFAN[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode;
                            if (DataCenter.SM_CC_Engine_Set != null)
                            {
                                Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].CurMode, DataCenter.SM_CC_Engine_Set.CurMode, (int)Enum_Component.Max);
                                Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].CurManualDuty, DataCenter.SM_CC_Engine_Set.CurManualDuty, (int)Enum_Component.Max);
                                Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info, DataCenter.SM_CC_Engine_Set.SmartFAN_Info, (int)Enum_Component.Max);
                                for (int i = (int)Enum_Component.CPU; i < (int)Enum_Component.Max; i++)
                                {
                                    DataCenter.SM_CC_Engine_Set.DefFan_TempID[i] = (CS_CommonAPI.Temperature_ID)List_Profile_SycFAN[DataCenter.iCurIndex].CurFan_TempID[i];
                                }
                            }
                        }
                        else
                        {
                            DataCenter.Print("SM_CC_Engine is null");
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("InPut_Profile : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Output the profile as a string
        /// </summary>
        /// <returns>string</returns>
        internal static string Onput_Profile()
        {
            // Starts empty, so a null-engine state returns an empty string; on the list path an
            // exception while serializing can leave just the model and ';' prefix as the result.
            string sOutput = string.Empty;
            if ((DataCenter.sSDK_Version.Minor > 2025) || (DataCenter.sSDK_Version.Minor == 2025 && DataCenter.sSDK_Version.Build >= 904))
            {
                try
                {
                    if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                    {
                        // Exports the live settings, not a stored entry: the snapshot is built
                        // from iCW_FanMode, ChipsetFanMode and SM_CC_Engine_Set, temperature
                        // sources as ints, so unsaved edits are included.
                        StructData_SyncFan.StructData_Content TmpData = new StructData_SyncFan.StructData_Content();    //CMobaSmartFAN data structure
                        TmpData._US_Mode = DataCenter.iCW_FanMode;
                        TmpData._ChipsetFan_Mode_Mode = DataCenter.ChipsetFanMode;
                        if (DataCenter.SM_CC_Engine_Set != null)
                        {
                            TmpData.CurMode = new int[(int)Enum_Component.Max];
                            TmpData.CurManualDuty = new int[(int)Enum_Component.Max];
                            TmpData.SmartFAN_Info = new Struct_Info_SmartFAN[(int)Enum_Component.Max];
                            TmpData.CurFan_TempID = new int[(int)Enum_Component.Max];
                            Array.Copy(DataCenter.SM_CC_Engine_Set.CurMode, TmpData.CurMode, (int)Enum_Component.Max);
                            Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, TmpData.CurManualDuty, (int)Enum_Component.Max);
                            Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, TmpData.SmartFAN_Info, (int)Enum_Component.Max);
                            for (int j = (int)Enum_Component.CPU; j < (int)Enum_Component.Max; j++)
                            {
                                TmpData.CurFan_TempID[j] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[j];
                            }
                        }
                        // Prefixes the current model and ';' so InPut_Profile on the list path can
                        // match it; model M1 gives "M1;" followed by the JSON. Importing that text
                        // where no record for M1 exists in _ArrProfileData applies nothing.
                        sOutput = DataCenter.PlatformInfo.MKT + ";";
                        sOutput += CS_CommonAPI.EX_JSON.JSONSerializer(TmpData);
                    }
                    else
                    {
                        DataCenter.Print("SM_CC_Engine is null");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("Onput_Profile : " + ex.Message);
                }
            }
            else
            {
                try
                {
                    if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                    {
                        StructData_SyncFan.StructData_Content TmpData = new StructData_SyncFan.StructData_Content();    //CMobaSmartFAN data structure
                        TmpData._US_Mode = DataCenter.iCW_FanMode;
                        TmpData._ChipsetFan_Mode_Mode = DataCenter.ChipsetFanMode;
                        if (DataCenter.SM_CC_Engine_Set != null)
                        {
                            TmpData.CurMode = new int[(int)Enum_Component.Max];
                            TmpData.CurManualDuty = new int[(int)Enum_Component.Max];
                            TmpData.SmartFAN_Info = new Struct_Info_SmartFAN[(int)Enum_Component.Max];
                            TmpData.CurFan_TempID = new int[(int)Enum_Component.Max];
                            Array.Copy(DataCenter.SM_CC_Engine_Set.CurMode, TmpData.CurMode, (int)Enum_Component.Max);
                            Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, TmpData.CurManualDuty, (int)Enum_Component.Max);
                            Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, TmpData.SmartFAN_Info, (int)Enum_Component.Max);
                            for (int j = (int)Enum_Component.CPU; j < (int)Enum_Component.Max; j++)
                            {
                                TmpData.CurFan_TempID[j] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[j];
                            }
                        }
                        // Legacy output is bare JSON, the form legacy InPut_Profile parses.
                        sOutput = CS_CommonAPI.EX_JSON.JSONSerializer(TmpData);
                    }
                    else
                    {
                        DataCenter.Print("SM_CC_Engine is null");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("Onput_Profile : " + ex.Message);
                }
            }

            return sOutput;
        }

        /// <summary>
        /// Compare if the settings have been changed
        /// </summary>
        /// <returns>bool</returns>
        internal static bool CheckProfile(bool bMain = false)
        {
            // Returns true when the live settings differ from the stored entry at iCurIndex. bMain
            // true checks only the US mode and CurMode; false checks CurManualDuty, chipset mode,
            // SmartFAN Level_T and Level_D tables and temperature sources. Stored text that parses
            // in neither format, or a record with no content, counts as changed. It returns false
            // when nothing is stored, when iCurIndex is negative, when no record matches the
            // model, and on any exception.
            bool bResult = false;
            if ((DataCenter.sSDK_Version.Minor > 2025) || (DataCenter.sSDK_Version.Minor == 2025 && DataCenter.sSDK_Version.Build >= 904))
            {
                try
                {
                    if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                    {
                        List<StructData_SyncFan.StructData_Content> List_OldProfile = new List<StructData_SyncFan.StructData_Content>();
                        string sOldTmp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Engine\\CW_Data", DataCenter.PlatformInfo.CurUser);
                        // The baseline is DataCenter.ProfileData, the text last set by
                        // Parse_SycFANData or Save_SycFANData; when it is blank, bResult stays
                        // false and no change is reported.
                        if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
                        {
                            // Try to parse as List<StructData_SyncFan> first
                            List<StructData_SyncFan> oldDataList = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<StructData_SyncFan>>(DataCenter.ProfileData);
                            // Same two-step parse as Parse_SycFANData: list format first, then a
                            // single record.
                            if (oldDataList == null)
                            {
                                //backward compatible with old single StructData format
                                var oldData = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
                                if (oldData != null)
                                {
                                    if (oldData.Content != null && oldData.Content.Count > 0)
                                    {
                                        // A negative index returns false straight away; an index
                                        // past the end still throws, and the catch also returns
                                        // false.
                                        if (DataCenter.iCurIndex < 0)
                                        {
                                            bResult = false;
                                            return bResult;
                                        }
                                        List_OldProfile = oldData.Content;
                                        // A stored entry without CurFan_TempID gets one filled
                                        // from SM_CC_Engine.DefFan_TempID, the engine rather than
                                        // SM_CC_Engine_Set. Only the freshly parsed copy changes,
                                        // but the temperature comparison can then run: the stored
                                        // side equals the engine values, so a difference shows
                                        // only where SM_CC_Engine_Set has moved away from them.
                                        if (List_OldProfile[DataCenter.iCurIndex].CurFan_TempID == null)
                                        {
                                            List_OldProfile[DataCenter.iCurIndex].CurFan_TempID = new int[(int)Enum_Component.Max];
                                            Array.Copy(DataCenter.SM_CC_Engine.DefFan_TempID, List_OldProfile[DataCenter.iCurIndex].CurFan_TempID, (int)Enum_Component.Max);
                                        }
                                        if (DataCenter.SM_CC_Engine_Set != null)
                                        {
                                            // Main view: the US mode is compared first and CurMode
                                            // only when the modes agree, so live mode 2 against
                                            // stored 1 gives true without touching the arrays. A
                                            // null stored array makes SequenceEqual throw, which
                                            // the catch turns into false.
                                            if (bMain)
                                            {
                                                if (DataCenter.iCW_FanMode != List_OldProfile[DataCenter.iCurIndex]._US_Mode)
                                                {
                                                    bResult = true;
                                                }
                                                else if (!DataCenter.SM_CC_Engine_Set.CurMode.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].CurMode))
                                                {
                                                    bResult = true;
                                                }
                                            }
                                            else
                                            {
                                                // Detail view: duty and chipset mode set bResult
                                                // without stopping; the SmartFAN tables are compared
                                                // only when both match, for indexes 0 to
                                                // Enum_Table.Tot_FanAdjust - 1, which must be valid
                                                // in both SmartFAN_Info arrays.
                                                if (!DataCenter.SM_CC_Engine_Set.CurManualDuty.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].CurManualDuty))
                                                {
                                                    bResult = true;
                                                }
                                                if (DataCenter.ChipsetFanMode != List_OldProfile[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode)
                                                {
                                                    bResult = true;
                                                }
                                                if (!bResult)
                                                {
                                                    // Per table the temperature points (Level_T) are
                                                    // compared before the duty points (Level_D); the
                                                    // first difference ends the loop.
                                                    for (int i = 0; i < (int)Enum_Table.Tot_FanAdjust; i++)
                                                    {
                                                        if (!DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_T.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].SmartFAN_Info[i].Level_T))
                                                        {
                                                            bResult = true;
                                                            break;
                                                        }
                                                        if (!DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_D.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].SmartFAN_Info[i].Level_D))
                                                        {
                                                            bResult = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (!bResult)
                                                {
                                                    // Compare Temperature_ID values from SM_CC_Engine_Set.DefFan_TempID array
                                                    for (int i = 0; i < DataCenter.SM_CC_Engine_Set.DefFan_TempID.Length; i++)
                                                    {
                                                        // Each live Temperature_ID is cast to int and
                                                        // compared with the stored int over the full length
                                                        // of DefFan_TempID; the stored array must be at
                                                        // least that long or the index throws.
                                                        if ((int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[i] != List_OldProfile[DataCenter.iCurIndex].CurFan_TempID[i])
                                                        {
                                                            bResult = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A stored record with no content counts as changed, as
                                        // there is no entry to compare against.
                                        bResult = true;
                                    }
                                }
                                else
                                {
                                    // Text that parses in neither format also counts as changed.
                                    bResult = true;
                                }
                            }
                            else
                            {
                                // Match by model
                                for (int m = 0; m < oldDataList.Count; m++)
                                {
                                    // Only the first record for the current model is checked, and
                                    // the break after this block leaves the loop whatever the
                                    // outcome; with no matching record bResult stays false.
                                    if (oldDataList[m]._Model.Equals(DataCenter.PlatformInfo.MKT))
                                    {
                                        StructData_SyncFan oldData = oldDataList[m];

                                        if (oldData != null && oldData.Content != null && oldData.Content.Count > 0)
                                        {
                                            if (DataCenter.iCurIndex < 0)
                                            {
                                                bResult = false;
                                                // This break leaves the model loop rather than
                                                // returning, but bResult is false either way and the
                                                // method returns it.
                                                break;
                                            }

                                            List_OldProfile = oldData.Content;
                                            if (List_OldProfile[DataCenter.iCurIndex].CurFan_TempID == null)
                                            {
                                                List_OldProfile[DataCenter.iCurIndex].CurFan_TempID = new int[(int)Enum_Component.Max];
                                                Array.Copy(DataCenter.SM_CC_Engine.DefFan_TempID, List_OldProfile[DataCenter.iCurIndex].CurFan_TempID, (int)Enum_Component.Max);
                                            }

                                            if (DataCenter.SM_CC_Engine_Set != null)
                                            {
                                                if (bMain)
                                                {
                                                    // Inside the model loop a break is taken as soon as
                                                    // a difference is known, giving the same result as
                                                    // the else-if chain on the single-record branch.
                                                    if (DataCenter.iCW_FanMode != List_OldProfile[DataCenter.iCurIndex]._US_Mode)
                                                    {
                                                        bResult = true;
                                                        break;
                                                    }
                                                    else if (!DataCenter.SM_CC_Engine_Set.CurMode.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].CurMode))
                                                    {
                                                        bResult = true;
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    if (!DataCenter.SM_CC_Engine_Set.CurManualDuty.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].CurManualDuty))
                                                    {
                                                        bResult = true;
                                                    }
                                                    if (DataCenter.ChipsetFanMode != List_OldProfile[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode)
                                                    {
                                                        bResult = true;
                                                    }
                                                    if (!bResult)
                                                    {
                                                        for (int i = 0; i < (int)Enum_Table.Tot_FanAdjust; i++)
                                                        {
                                                            if (!DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_T.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].SmartFAN_Info[i].Level_T))
                                                            {
                                                                bResult = true;
                                                                break;
                                                            }
                                                            if (!DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_D.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].SmartFAN_Info[i].Level_D))
                                                            {
                                                                bResult = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // A difference found so far leaves the model loop
                                                    // before the temperature comparison, matching the
                                                    // guard used on the other branches; the breaks
                                                    // inside the table loop only left that inner loop.
                                                    if (bResult)
                                                        break;

                                                    // Compare Temperature_ID values from SM_CC_Engine_Set.DefFan_TempID array
                                                    for (int i = 0; i < DataCenter.SM_CC_Engine_Set.DefFan_TempID.Length; i++)
                                                    {
                                                        if ((int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[i] != List_OldProfile[DataCenter.iCurIndex].CurFan_TempID[i])
                                                        {
                                                            bResult = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            bResult = true;
                                        }
                                        // Reached after any comparison that did not break earlier,
                                        // including the no-content case where bResult became true.
                                        break; // model matched, exit loop
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        DataCenter.Print("SM_CC_Engine is null");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception yields false, so a failed comparison reads as no change.
                    bResult = false;
                    DataCenter.Print("CheckProfile : " + ex.Message);
                }
            }
            else
            {
                try
                {
                    if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                    {
                        List<StructData_SyncFan.StructData_Content> List_OldProfile = new List<StructData_SyncFan.StructData_Content>();
                        string sOldTmp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Engine\\CW_Data", DataCenter.PlatformInfo.CurUser);
                        // Legacy check reads ProfileData as one record only; the comparisons match
                        // the single-record branch of the list path.
                        if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
                        {
                            StructData_SyncFan oldData = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
                            if (oldData != null)
                            {
                                if (oldData.Content != null && oldData.Content.Count > 0)
                                {
                                    if (DataCenter.iCurIndex < 0)
                                    {
                                        bResult = false;
                                        return bResult;
                                    }
                                    List_OldProfile = oldData.Content;
                                    if (List_OldProfile[DataCenter.iCurIndex].CurFan_TempID == null)
                                    {
                                        List_OldProfile[DataCenter.iCurIndex].CurFan_TempID = new int[(int)Enum_Component.Max];
                                        Array.Copy(DataCenter.SM_CC_Engine.DefFan_TempID, List_OldProfile[DataCenter.iCurIndex].CurFan_TempID, (int)Enum_Component.Max);
                                    }
                                    if (DataCenter.SM_CC_Engine_Set != null)
                                    {
                                        if (bMain)
                                        {
                                            if (DataCenter.iCW_FanMode != List_OldProfile[DataCenter.iCurIndex]._US_Mode)
                                            {
                                                bResult = true;
                                            }
                                            else if (!DataCenter.SM_CC_Engine_Set.CurMode.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].CurMode))
                                            {
                                                bResult = true;
                                            }
                                        }
                                        else
                                        {
                                            if (!DataCenter.SM_CC_Engine_Set.CurManualDuty.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].CurManualDuty))
                                            {
                                                bResult = true;
                                            }
                                            if (DataCenter.ChipsetFanMode != List_OldProfile[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode)
                                            {
                                                bResult = true;
                                            }
                                            if (!bResult)
                                            {
                                                for (int i = 0; i < (int)Enum_Table.Tot_FanAdjust; i++)
                                                {
                                                    if (!DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_T.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].SmartFAN_Info[i].Level_T))
                                                    {
                                                        bResult = true;
                                                        break;
                                                    }
                                                    if (!DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_D.SequenceEqual(List_OldProfile[DataCenter.iCurIndex].SmartFAN_Info[i].Level_D))
                                                    {
                                                        bResult = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (!bResult)
                                            {
                                                // Compare Temperature_ID values from SM_CC_Engine_Set.DefFan_TempID array
                                                for (int i = 0; i < DataCenter.SM_CC_Engine_Set.DefFan_TempID.Length; i++)
                                                {
                                                    if ((int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[i] != List_OldProfile[DataCenter.iCurIndex].CurFan_TempID[i])
                                                    {
                                                        bResult = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    bResult = true;
                                }
                            }
                            else
                            {
                                bResult = true;
                            }
                        }
                    }
                    else
                    {
                        DataCenter.Print("SM_CC_Engine is null");
                    }
                }
                catch (Exception ex)
                {
                    bResult = false;
                    DataCenter.Print("CheckProfile : " + ex.Message);
                }
            }

            return bResult;
        }

        /// <summary>
        /// Copies the stored entry at iCurIndex from DataCenter.ProfileData back into
        /// SM_CC_Engine_Set: CurMode, CurManualDuty and SmartFAN_Info come from the parsed stored
        /// copy, while DefFan_TempID comes from the same index of List_Profile_SycFAN, the
        /// in-memory list. iCW_FanMode and ChipsetFanMode are not changed. Blank text, text that
        /// parses in neither format, empty content or a negative iCurIndex leave everything as it
        /// was; exceptions are only printed.
        /// </summary>
        internal static void RestoreProfile()
        {
            // Same version test as the other methods: list format with model matching, or one
            // stored record.
            if ((DataCenter.sSDK_Version.Minor > 2025) || (DataCenter.sSDK_Version.Minor == 2025 && DataCenter.sSDK_Version.Build >= 904))
            {
                try
                {
                    if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                    {
                        List<StructData_SyncFan.StructData_Content> List_OldProfile = new List<StructData_SyncFan.StructData_Content>();
                        string sOldTmp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Engine\\CW_Data", DataCenter.PlatformInfo.CurUser);
                        if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
                        {
                            // Try to parse as List<StructData_SyncFan> first
                            List<StructData_SyncFan> oldDataList = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<StructData_SyncFan>>(DataCenter.ProfileData);
                            if (oldDataList == null)
                            {
                                //backward compatible with old single StructData format
                                var oldData = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
                                // A single record is applied only when it parses, has entries and
                                // iCurIndex is not negative; an index past the end still throws
                                // and is caught.
                                if (oldData != null && oldData.Content != null && oldData.Content.Count > 0 && DataCenter.iCurIndex > -1)
                                {
                                    List_OldProfile = oldData.Content;
                                    if (DataCenter.SM_CC_Engine_Set != null)
                                    {
                                        // Fixed-length copies of Enum_Component.Max elements; a
                                        // shorter stored array throws and leaves the copies made
                                        // before it in place.
                                        Array.Copy(List_OldProfile[DataCenter.iCurIndex].CurMode, DataCenter.SM_CC_Engine_Set.CurMode, (int)Enum_Component.Max);
                                        Array.Copy(List_OldProfile[DataCenter.iCurIndex].CurManualDuty, DataCenter.SM_CC_Engine_Set.CurManualDuty, (int)Enum_Component.Max);
                                        Array.Copy(List_OldProfile[DataCenter.iCurIndex].SmartFAN_Info, DataCenter.SM_CC_Engine_Set.SmartFAN_Info, (int)Enum_Component.Max);
                                        for (int i = (int)Enum_Component.CPU; i < (int)Enum_Component.Max; i++)
                                        {
                                            // The temperature sources are read from
                                            // List_Profile_SycFAN rather than List_OldProfile, so
                                            // they follow the in-memory entry, including one
                                            // replaced by InPut_Profile, and List_Profile_SycFAN
                                            // must have an entry at iCurIndex.
                                            DataCenter.SM_CC_Engine_Set.DefFan_TempID[i] = (CS_CommonAPI.Temperature_ID)List_Profile_SycFAN[DataCenter.iCurIndex].CurFan_TempID[i];
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Match by model
                                for (int m = 0; m < oldDataList.Count; m++)
                                {
                                    // Every record with the current model is applied in turn, as
                                    // there is no break; with one record per model this is a
                                    // single copy.
                                    if (oldDataList[m]._Model.Equals(DataCenter.PlatformInfo.MKT))
                                    {
                                        StructData_SyncFan oldData = oldDataList[m];
                                        if (oldData != null && oldData.Content != null && oldData.Content.Count > 0 && DataCenter.iCurIndex > -1)
                                        {
                                            List_OldProfile = oldData.Content;
                                            if (DataCenter.SM_CC_Engine_Set != null)
                                            {
                                                Array.Copy(List_OldProfile[DataCenter.iCurIndex].CurMode, DataCenter.SM_CC_Engine_Set.CurMode, (int)Enum_Component.Max);
                                                Array.Copy(List_OldProfile[DataCenter.iCurIndex].CurManualDuty, DataCenter.SM_CC_Engine_Set.CurManualDuty, (int)Enum_Component.Max);
                                                Array.Copy(List_OldProfile[DataCenter.iCurIndex].SmartFAN_Info, DataCenter.SM_CC_Engine_Set.SmartFAN_Info, (int)Enum_Component.Max);
                                                for (int k = (int)Enum_Component.CPU; k < (int)Enum_Component.Max; k++)
                                                {
                                                    // As on the single-record branch, temperature
                                                    // sources come from the in-memory
                                                    // List_Profile_SycFAN entry at iCurIndex.
                                                    DataCenter.SM_CC_Engine_Set.DefFan_TempID[k] = (CS_CommonAPI.Temperature_ID)List_Profile_SycFAN[DataCenter.iCurIndex].CurFan_TempID[k];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        DataCenter.Print("SM_CC_Engine is null");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("RestoreProfile : " + ex.Message);
                }
            }
            else
            {
                try
                {
                    if (DataCenter.SM_CC_Engine_Set != null && DataCenter.SM_CC_Engine != null)
                    {
                        List<StructData_SyncFan.StructData_Content> List_OldProfile = new List<StructData_SyncFan.StructData_Content>();
                        string sOldTmp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Engine\\CW_Data", DataCenter.PlatformInfo.CurUser);
                        if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
                        {
                            StructData_SyncFan oldData = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
                            // Legacy restore applies the one stored record under the same
                            // conditions as the single-record branch of the list path.
                            if (oldData != null && oldData.Content != null && oldData.Content.Count > 0 && DataCenter.iCurIndex > -1)
                            {
                                List_OldProfile = oldData.Content;
                                if (DataCenter.SM_CC_Engine_Set != null)
                                {
                                    Array.Copy(List_OldProfile[DataCenter.iCurIndex].CurMode, DataCenter.SM_CC_Engine_Set.CurMode, (int)Enum_Component.Max);
                                    Array.Copy(List_OldProfile[DataCenter.iCurIndex].CurManualDuty, DataCenter.SM_CC_Engine_Set.CurManualDuty, (int)Enum_Component.Max);
                                    Array.Copy(List_OldProfile[DataCenter.iCurIndex].SmartFAN_Info, DataCenter.SM_CC_Engine_Set.SmartFAN_Info, (int)Enum_Component.Max);
                                    for (int i = (int)Enum_Component.CPU; i < (int)Enum_Component.Max; i++)
                                    {
                                        // Here too the temperature sources come from
                                        // List_Profile_SycFAN, so that list needs an entry at
                                        // iCurIndex or the loop throws after the three arrays are
                                        // already restored.
                                        DataCenter.SM_CC_Engine_Set.DefFan_TempID[i] = (CS_CommonAPI.Temperature_ID)List_Profile_SycFAN[DataCenter.iCurIndex].CurFan_TempID[i];
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        DataCenter.Print("SM_CC_Engine is null");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("RestoreProfile : " + ex.Message);
                }
            }
        }
    }
}
