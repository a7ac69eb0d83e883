/*
 * Keeps fan profiles in step across three places: the JSON value read from the registry for the
 * current user, the static List_Profile_SycFAN, and the shared fields in DataCenter and the main
 * window's fan table. Parse_SycFANData loads the stored document and finds the entry whose _Device
 * equals DataCenter.iDevice. It takes that entry's slot list and copies the selected slot
 * (iCurIndex) into the live state. If no entry exists, it builds one with five slots and sends it
 * out at once. Save_SycFANData writes the list back into the document, sends it behind the
 * two-byte CMD_SaveProfile header and caches the JSON in DataCenter.ProfileData, which
 * CheckProfile, RestoreProfile and Onput_Profile then read. InPut_Profile and Onput_Profile
 * convert between this layout and the flatter StructData_Profile, and Parse should run before
 * InPut_Profile or Save_SycFANData because both index or rebuild List_Profile_SycFAN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Windows;

namespace UC_Cube_Fan
{
    // Data Serializer
    [DataContract(Name = "StructData_SyncFan")]
    public class StructData_SyncFan
    {
        /// <summary>
        /// One entry per device number; the methods below pick the entry whose _Device equals
        /// DataCenter.iDevice.
        /// </summary>
        [DataMember(Name = "Device")]
        public List<StructData_Device> Device { get; set; }

        /// <summary>
        /// _Profile stores the selected slot, which Parse_SycFANData copies into iCurIndex only
        /// while iCurIndex is still negative; Content holds the slots, five when this class builds
        /// an entry.
        /// </summary>
        [DataContract(Name = "Device")]
        public class StructData_Device
        {
            [DataMember(Name = "Profile")]
            public int _Profile { get; set; }

            [DataMember(Name = "Device")]
            public int _Device { get; set; }

            [DataMember(Name = "Content")]
            public List<StructData_Content> Content { get; set; }

            [DataContract(Name = "Content")]
            public class StructData_Content
            {
                [DataMember(Name = "Mode")]
                public int _Mode { get; set; }

                /// <summary>
                /// Flags are stored as ints: writers put 1 or 0 and readers treat any value above 0
                /// as true.
                /// </summary>
                [DataMember(Name = "AllSync")]
                public int _AllSync { get; set; }

                [DataMember(Name = "MBControl")]
                public int _MBControl { get; set; }

                /// <summary>
                /// A field rather than a property, which DataMember also serializes; code copies
                /// exactly five elements between it and _Struct_CubeFan[3], so it needs at least
                /// five elements.
                /// </summary>
                [DataMember(Name = "SmartFAN_Info")]
                public CS_CommonAPI.Struct_Info_SmartFAN[] SmartFAN_Info;
            }
        }
    }

    /// <summary>
    /// Flat exchange form with one record per device holding the settings of a single slot;
    /// Onput_Profile produces it and InPut_Profile applies it.
    /// </summary>
    [DataContract(Name = "StructData_Profile")]
    public class StructData_Profile
    {
        [DataMember(Name = "Device")]
        public List<StructData_Device> Device { get; set; }

        [DataContract(Name = "Device")]
        public class StructData_Device
        {
            [DataMember(Name = "Device")]
            public int _Device { get; set; }

            [DataMember(Name = "Mode")]
            public int _Mode { get; set; }

            [DataMember(Name = "AllSync")]
            public int _AllSync { get; set; }

            [DataMember(Name = "MBControl")]
            public int _MBControl { get; set; }

            [DataMember(Name = "SmartFAN_Info")]
            public CS_CommonAPI.Struct_Info_SmartFAN[] SmartFAN_Info;
        }
    }

    // Data Serializer
    class C_Json
    {
        /// <summary>
        /// Slot list of the current device, set by reference from a deserialized or newly built
        /// entry, so in-place edits (as in InPut_Profile) persist until Save_SycFANData puts this
        /// same list object into the document it sends.
        /// </summary>
        internal static List<StructData_SyncFan.StructData_Device.StructData_Content> List_Profile_SycFAN = new List<StructData_SyncFan.StructData_Device.StructData_Content>();
        /// <summary>
        /// With bgetsamrtfan true, the mode and flag fields of DataCenter are not read from the
        /// slot, and new slots keep 0 for them; for example, a stored _Profile of 2 with iCurIndex
        /// -1 makes iCurIndex 2 and reads CurrentMode from slot 2.
        /// </summary>
        internal static void Parse_SycFANData(bool bgetsamrtfan = false)
        {
            // Cleared first, so when iDevice is 0 or below, or parsing throws early, the list
            // stays empty and Save_SycFANData later takes its reset-to-defaults branch.
            List_Profile_SycFAN.Clear();
            try
            {
                if (DataCenter.iDevice > 0)
                {
                    // Refreshes the cached JSON from the registry so this pass and later readers
                    // of ProfileData work from the same text.
                    DataCenter.ProfileData = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Cube Fan\\Data", DataCenter.PlatformInfo.CurUser);
                    if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
                    {
                        StructData_SyncFan structData_SyncFan = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
                        if (structData_SyncFan != null)
                        {
                            bool bfind = false;
                            if (structData_SyncFan.Device != null && structData_SyncFan.Device.Count > 0)
                            {
                                for (int i = 0; i < structData_SyncFan.Device.Count; i++)
                                {
                                    // The search stops only at an entry for this device that also
                                    // has slots; an entry with empty Content still records its
                                    // index and the loop goes on.
                                    if (structData_SyncFan.Device[i]._Device == DataCenter.iDevice)
                                    {
                                        DataCenter.iDeviceIndex = i;

                                        if (structData_SyncFan.Device[i].Content != null && structData_SyncFan.Device[i].Content.Count > 0)
                                        {
                                            bfind = true;
                                            List_Profile_SycFAN = structData_SyncFan.Device[i].Content;

                                            // Keeps a slot already chosen in this session; only
                                            // the initial -1 is replaced by the stored selection.
                                            if(DataCenter.iCurIndex < 0)
                                                DataCenter.iCurIndex = structData_SyncFan.Device[i]._Profile;

                                            if (!bgetsamrtfan)
                                            {
                                                // An iCurIndex outside the slot list throws here,
                                                // and the catch below only logs it, leaving the list
                                                // assigned but the live fields unchanged.
                                                DataCenter.CurrentMode = List_Profile_SycFAN[DataCenter.iCurIndex]._Mode;
                                                DataCenter.bAllSync = List_Profile_SycFAN[DataCenter.iCurIndex]._AllSync > 0 ? true : false;
                                                DataCenter.bMBControl = List_Profile_SycFAN[DataCenter.iCurIndex]._MBControl > 0 ? true : false;
                                            }
                                            // Copies the five stored entries over table 3 of the
                                            // main window; without an open window only the
                                            // DataCenter fields are updated.
                                            if (DataCenter._CW_MainWindow != null)
                                                Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info, DataCenter._CW_MainWindow._Struct_CubeFan[3], 5);
                                            break;
                                        }
                                    }
                                }
                            }

                            // No usable entry for this device: build one with five slots from the
                            // current live values, add it to the document and send the document
                            // straight away.
                            if (!bfind)
                            {
                                // Defaults to slot 0 when no slot has been chosen yet.
                                if (DataCenter.iCurIndex < 0)
                                    DataCenter.iCurIndex = 0;

                                StructData_SyncFan.StructData_Device structData_Device_tmp = new StructData_SyncFan.StructData_Device();

                                structData_Device_tmp._Device = DataCenter.iDevice;
                                structData_Device_tmp._Profile = DataCenter.iCurIndex;
                                structData_Device_tmp.Content = new List<StructData_SyncFan.StructData_Device.StructData_Content>();
                                for (int i = 0; i < 5; i++)
                                {
                                    StructData_SyncFan.StructData_Device.StructData_Content structData_Content_tmp = new StructData_SyncFan.StructData_Device.StructData_Content();
                                    // When bgetsamrtfan is true, _Mode, _AllSync and _MBControl
                                    // stay at the int default 0.
                                    if (!bgetsamrtfan)
                                    {
                                        structData_Content_tmp._Mode = DataCenter.CurrentMode;
                                        structData_Content_tmp._AllSync = (DataCenter.bAllSync ? 1 : 0);
                                        structData_Content_tmp._MBControl = (DataCenter.bMBControl ? 1 : 0);
                                    }

                                    // Each slot gets its own five-element array, copied from the
                                    // window table when the window exists and otherwise left with
                                    // default elements.
                                    structData_Content_tmp.SmartFAN_Info = new CS_CommonAPI.Struct_Info_SmartFAN[5];
                                    if(DataCenter._CW_MainWindow != null)
                                        Array.Copy(DataCenter._CW_MainWindow._Struct_CubeFan[3], structData_Content_tmp.SmartFAN_Info, 5);

                                    structData_Device_tmp.Content.Add(structData_Content_tmp);
                                }

                                // From here on, edits to the live list reach the entry just added
                                // to the document.
                                List_Profile_SycFAN = structData_Device_tmp.Content;

                                // A stored document may lack the Device member, which deserializes
                                // as null.
                                if (structData_SyncFan.Device == null)
                                {
                                    structData_SyncFan.Device = new List<StructData_SyncFan.StructData_Device>();
                                }
                                structData_SyncFan.Device.Add(structData_Device_tmp);

                                // The JSON bytes go after the first two bytes of CMD_SaveProfile;
                                // Array.Resize keeps those two bytes, so a 300-byte JSON gives a
                                // 302-byte command with the payload at offsets 2 to 301.
                                byte[] buffer = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan));
                                Array.Resize<byte>(ref DataCenter.CMD_SaveProfile, 2 + buffer.Length);
                                Array.Copy(buffer, 0, DataCenter.CMD_SaveProfile, 2, buffer.Length);
                                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SaveProfile);
                                // Caches the same document as the stored profile so CheckProfile
                                // and Onput_Profile compare against what was just sent, without
                                // reading the registry again.
                                DataCenter.ProfileData = CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan);

                                // The new entry was appended at the end, so this search returns
                                // the first entry for the device, which is an earlier entry with
                                // empty Content if one exists.
                                if (structData_SyncFan.Device != null && structData_SyncFan.Device.Count > 0)
                                {
                                    for (int i = 0; i < structData_SyncFan.Device.Count; i++)
                                    {
                                        if (structData_SyncFan.Device[i]._Device == DataCenter.iDevice)
                                        {
                                            DataCenter.iDeviceIndex = i;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // No stored data at all: start a fresh document holding only this device,
                        // so its index is 0 and the live mode and flags are reset to 0 and false
                        // before the slots are built from them.
                        if (DataCenter.iCurIndex < 0)
                            DataCenter.iCurIndex = 0;

                        StructData_SyncFan structData_SyncFan = new StructData_SyncFan();

                        DataCenter.CurrentMode = 0;
                        DataCenter.bAllSync = false;
                        DataCenter.bMBControl = false;
                        DataCenter.iDeviceIndex = 0;

                        StructData_SyncFan.StructData_Device structData_Device_tmp = new StructData_SyncFan.StructData_Device();
                        structData_Device_tmp._Device = DataCenter.iDevice;
                        structData_Device_tmp._Profile = DataCenter.iCurIndex;
                        structData_Device_tmp.Content = new List<StructData_SyncFan.StructData_Device.StructData_Content>();
                        for (int i = 0; i < 5; i++)
                        {
                            StructData_SyncFan.StructData_Device.StructData_Content structData_Content_tmp = new StructData_SyncFan.StructData_Device.StructData_Content();
                            if (!bgetsamrtfan)
                            {
                                structData_Content_tmp._Mode = DataCenter.CurrentMode;
                                structData_Content_tmp._AllSync = (DataCenter.bAllSync ? 1 : 0);
                                structData_Content_tmp._MBControl = (DataCenter.bMBControl ? 1 : 0);
                            }

                            structData_Content_tmp.SmartFAN_Info = new CS_CommonAPI.Struct_Info_SmartFAN[5];
                            if (DataCenter._CW_MainWindow != null)
                                Array.Copy(DataCenter._CW_MainWindow._Struct_CubeFan[3], structData_Content_tmp.SmartFAN_Info, 5);

                            structData_Device_tmp.Content.Add(structData_Content_tmp);
                        }

                        List_Profile_SycFAN = structData_Device_tmp.Content;

                        structData_SyncFan.Device = new List<StructData_SyncFan.StructData_Device>();
                        structData_SyncFan.Device.Add(structData_Device_tmp);

                        byte[] buffer = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan));
                        Array.Resize<byte>(ref DataCenter.CMD_SaveProfile, 2 + buffer.Length);
                        Array.Copy(buffer, 0, DataCenter.CMD_SaveProfile, 2, buffer.Length);
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SaveProfile);
                        DataCenter.ProfileData = CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; any fields assigned before the failure keep their
                // new values.
                DataCenter.Print("Parse_SycFANData : " + ex.Message);
            }
        }
        /// <summary>
        /// Three cases share one send step: stored data is present and the list has slots (replace
        /// the slots of the matching entry), the list has slots but nothing is stored (build five
        /// slots from the live values), or the list is empty (reset the live values and build
        /// default slots). With bprofile false the stored slot selection is left as it was.
        /// </summary>
        internal static void Save_SycFANData(bool bprofile = true)
        {
            if (DataCenter.iDevice > 0)
            {
                try
                {
                    StructData_SyncFan structData_SyncFan = new StructData_SyncFan();
                    if (List_Profile_SycFAN != null && List_Profile_SycFAN.Count > 0)
                    {
                        // Re-reads the stored document so entries for other devices are kept and
                        // only this device's entry changes.
                        DataCenter.ProfileData = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Cube Fan\\Data", DataCenter.PlatformInfo.CurUser);
                        if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
                        {
                            structData_SyncFan = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
                            // The entry is replaced only when iDeviceIndex still points to this
                            // device and that entry has slots; otherwise the document is sent back
                            // as it was read.
                            if (structData_SyncFan.Device != null && structData_SyncFan.Device.Count > DataCenter.iDeviceIndex && structData_SyncFan.Device[DataCenter.iDeviceIndex]._Device == DataCenter.iDevice
                                && structData_SyncFan.Device[DataCenter.iDeviceIndex].Content != null && structData_SyncFan.Device[DataCenter.iDeviceIndex].Content.Count > 0)
                            {
                                if (bprofile)
                                    structData_SyncFan.Device[DataCenter.iDeviceIndex]._Profile = DataCenter.iCurIndex;

                                // Stores the live list object itself, so every slot edited in
                                // memory, not just the selected one, is written.
                                structData_SyncFan.Device[DataCenter.iDeviceIndex].Content = List_Profile_SycFAN;
                            }
                        }
                        else
                        {
                            // Nothing stored yet: all five new slots copy the current live mode,
                            // flags and fan table.
                            structData_SyncFan = new StructData_SyncFan();

                            StructData_SyncFan.StructData_Device structData_Device_tmp = new StructData_SyncFan.StructData_Device();
                            structData_Device_tmp._Device = DataCenter.iDevice;
                            structData_Device_tmp._Profile = DataCenter.iCurIndex;
                            structData_Device_tmp.Content = new List<StructData_SyncFan.StructData_Device.StructData_Content>();
                            for (int i = 0; i < 5; i++)
                            {
                                StructData_SyncFan.StructData_Device.StructData_Content structData_Content_tmp = new StructData_SyncFan.StructData_Device.StructData_Content();
                                structData_Content_tmp._Mode = DataCenter.CurrentMode;
                                structData_Content_tmp._AllSync = (DataCenter.bAllSync ? 1 : 0);
                                structData_Content_tmp._MBControl = (DataCenter.bMBControl ? 1 : 0);

                                structData_Content_tmp.SmartFAN_Info = new CS_CommonAPI.Struct_Info_SmartFAN[5];
                                if (DataCenter._CW_MainWindow != null)
                                    Array.Copy(DataCenter._CW_MainWindow._Struct_CubeFan[3], structData_Content_tmp.SmartFAN_Info, 5);

                                structData_Device_tmp.Content.Add(structData_Content_tmp);
                            }

                            structData_SyncFan.Device = new List<StructData_SyncFan.StructData_Device>();
                            structData_SyncFan.Device.Add(structData_Device_tmp);
                        }
                    }
                    else
                    {
                        // The list is empty because no profile was loaded, so the live mode and
                        // flags are reset to 0 and false before the default slots are built from
                        // them.
                        structData_SyncFan = new StructData_SyncFan();

                        DataCenter.CurrentMode = 0;
                        DataCenter.bAllSync = false;
                        DataCenter.bMBControl = false;

                        StructData_SyncFan.StructData_Device structData_Device_tmp = new StructData_SyncFan.StructData_Device();
                        structData_Device_tmp._Device = DataCenter.iDevice;
                        structData_Device_tmp._Profile = DataCenter.iCurIndex;
                        structData_Device_tmp.Content = new List<StructData_SyncFan.StructData_Device.StructData_Content>();
                        for (int i = 0; i < 5; i++)
                        {
                            StructData_SyncFan.StructData_Device.StructData_Content structData_Content_tmp = new StructData_SyncFan.StructData_Device.StructData_Content();
                            structData_Content_tmp._Mode = DataCenter.CurrentMode;
                            structData_Content_tmp._AllSync = (DataCenter.bAllSync ? 1 : 0);
                            structData_Content_tmp._MBControl = (DataCenter.bMBControl ? 1 : 0);

                            structData_Content_tmp.SmartFAN_Info = new CS_CommonAPI.Struct_Info_SmartFAN[5];
                            if (DataCenter._CW_MainWindow != null)
                                Array.Copy(DataCenter._CW_MainWindow._Struct_CubeFan[3], structData_Content_tmp.SmartFAN_Info, 5);

                            structData_Device_tmp.Content.Add(structData_Content_tmp);
                        }

                        structData_SyncFan.Device = new List<StructData_SyncFan.StructData_Device>();
                        structData_SyncFan.Device.Add(structData_Device_tmp);
                    }

                    // Same packing as in Parse_SycFANData: JSON after the two header bytes, then
                    // the cached copy is updated.
                    byte[] buffer = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan));
                    Array.Resize<byte>(ref DataCenter.CMD_SaveProfile, 2 + buffer.Length);
                    Array.Copy(buffer, 0, DataCenter.CMD_SaveProfile, 2, buffer.Length);
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SaveProfile);
                    DataCenter.ProfileData = CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan);
                }
                catch (Exception ex)
                {
                    DataCenter.Print("Save_SycFANData : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Applies imported JSON to the selected slot of the current device only, then pushes that
        /// slot into DataCenter and the window table; it does not persist anything, so
        /// Save_SycFANData must follow to store the change, and an empty string does nothing.
        /// </summary>
        internal static void InPut_Profile(string sInPut = "")
        {
            try
            {
                if (!string.IsNullOrEmpty(sInPut))
                {
                    bool bfind = false;

                    // An input without a Device list, or a slot index past the end of
                    // List_Profile_SycFAN, throws and ends up in the log.
                    StructData_Profile structData_Profile = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_Profile>(sInPut);
                    for (int i = 0; i < structData_Profile.Device.Count; i++)
                    {
                        if (structData_Profile.Device[i]._Device == DataCenter.iDevice)
                        {
                            bfind = true;
                            List_Profile_SycFAN[DataCenter.iCurIndex]._Mode = structData_Profile.Device[i]._Mode;
                            List_Profile_SycFAN[DataCenter.iCurIndex]._AllSync = structData_Profile.Device[i]._AllSync;
                            List_Profile_SycFAN[DataCenter.iCurIndex]._MBControl = structData_Profile.Device[i]._MBControl;
                            // Copies into the slot's existing array, so the slot must already hold
                            // a SmartFAN_Info array of at least five elements, as slots built in
                            // this class do.
                            Array.Copy(structData_Profile.Device[i].SmartFAN_Info, List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info, 5);

                            break;
                        }
                    }

                    // Live state changes only when the import held a record for this device;
                    // otherwise the call has no effect.
                    if (bfind)
                    {
                        DataCenter.CurrentMode = List_Profile_SycFAN[DataCenter.iCurIndex]._Mode;
                        DataCenter.bAllSync = List_Profile_SycFAN[DataCenter.iCurIndex]._AllSync > 0 ? true : false;
                        DataCenter.bMBControl = List_Profile_SycFAN[DataCenter.iCurIndex]._MBControl > 0 ? true : false;

                        if (DataCenter._CW_MainWindow != null)
                            Array.Copy(List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info, DataCenter._CW_MainWindow._Struct_CubeFan[3], 5);
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("InPut_Profile : " + ex.Message);
            }
        }
        /// <summary>
        /// Builds the export string from the cached ProfileData: one record for each stored device
        /// with slots. The current device takes the live values from DataCenter and the window, and
        /// every other device takes its slot at iCurIndex. Returns an empty string when no device
        /// qualifies or anything throws.
        /// </summary>
        internal static string Onput_Profile()
        {
            string sOnput = string.Empty;

            try
            {
                StructData_Profile structData_Profile = new StructData_Profile();
                List<StructData_Profile.StructData_Device> temp_Device = new List<StructData_Profile.StructData_Device>();
                List<StructData_SyncFan.StructData_Device.StructData_Content> pro_list = new List<StructData_SyncFan.StructData_Device.StructData_Content>();

                string sProfileData = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Cube Fan\\Data", DataCenter.PlatformInfo.CurUser);
                // Reads the cached ProfileData, not the registry value just fetched into
                // sProfileData.
                if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
                {
                    StructData_SyncFan structData_SyncFan = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
                    if (structData_SyncFan != null && structData_SyncFan.Device != null && structData_SyncFan.Device.Count > 0)
                    {
                        for (int i = 0; i < structData_SyncFan.Device.Count; i++)
                        {
                            if (structData_SyncFan.Device[i].Content != null && structData_SyncFan.Device[i].Content.Count > 0)
                            {
                                StructData_Profile.StructData_Device structData_Device_tmp = new StructData_Profile.StructData_Device();

                                pro_list = structData_SyncFan.Device[i].Content;

                                structData_Device_tmp._Device = structData_SyncFan.Device[i]._Device;
                                if (structData_Device_tmp._Device == DataCenter.iDevice)
                                {
                                    structData_Device_tmp._Mode = DataCenter.CurrentMode;
                                    structData_Device_tmp._AllSync = (DataCenter.bAllSync ? 1 : 0);
                                    structData_Device_tmp._MBControl = (DataCenter.bMBControl ? 1 : 0);
                                    structData_Device_tmp.SmartFAN_Info = new CS_CommonAPI.Struct_Info_SmartFAN[5];
                                    if (DataCenter._CW_MainWindow != null)
                                        Array.Copy(DataCenter._CW_MainWindow._Struct_CubeFan[3], structData_Device_tmp.SmartFAN_Info, 5);
                                }
                                else
                                {
                                    // Another device's record is filled only if it has a slot at
                                    // iCurIndex; for example, iCurIndex 3 with five slots copies
                                    // slot 3, but with two slots the record keeps 0 values and a
                                    // null SmartFAN_Info.
                                    if (pro_list.Count > 0 && pro_list.Count > DataCenter.iCurIndex)
                                    {
                                        structData_Device_tmp._Mode = pro_list[DataCenter.iCurIndex]._Mode;
                                        structData_Device_tmp._AllSync = pro_list[DataCenter.iCurIndex]._AllSync;
                                        structData_Device_tmp._MBControl = pro_list[DataCenter.iCurIndex]._MBControl;
                                        structData_Device_tmp.SmartFAN_Info = new CS_CommonAPI.Struct_Info_SmartFAN[5];
                                        Array.Copy(pro_list[DataCenter.iCurIndex].SmartFAN_Info, structData_Device_tmp.SmartFAN_Info, 5);
                                    }
                                }

                                temp_Device.Add(structData_Device_tmp);
                            }
                        }

                        structData_Profile.Device = temp_Device;
                        // An empty export is reported as an empty string rather than JSON with an
                        // empty list.
                        if (temp_Device.Count > 0)
                        {
                            sOnput = CS_CommonAPI.EX_JSON.JSONSerializer<StructData_Profile>(structData_Profile);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("Onput_Profile : " + ex.Message);
            }

            return sOnput;
        }

        /// <summary>
        /// Returns true when the live settings differ from the cached stored slot or nothing usable
        /// is stored. With bMain true it compares mode and MBControl; otherwise it compares AllSync
        /// and the Level_T and Level_D arrays of the five fans. For example, CurrentMode 2 against
        /// a stored _Mode of 1 with bMain true gives true.
        /// </summary>
        internal static bool CheckProfile(bool bMain = false)
        {
            bool bModify = false;

            try
            {
                List<StructData_SyncFan.StructData_Device.StructData_Content> list_tmp = new List<StructData_SyncFan.StructData_Device.StructData_Content>();

                string sProfileData = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Cube Fan\\Data", DataCenter.PlatformInfo.CurUser);
                if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
                {
                    StructData_SyncFan structData_SyncFan = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
                    if (structData_SyncFan != null)
                    {
                        if (structData_SyncFan.Device != null && structData_SyncFan.Device.Count > 0)
                        {
                            // With no slot selected or no device, it reports no change.
                            if (DataCenter.iCurIndex < 0 || DataCenter.iDevice <= 0)
                                bModify = false;
                            else
                            {
                                bool bfind = false;
                                for (int i = 0; i < structData_SyncFan.Device.Count; i++)
                                {
                                    if (structData_SyncFan.Device[i]._Device == DataCenter.iDevice && structData_SyncFan.Device[i].Content != null && structData_SyncFan.Device[i].Content.Count > 0)
                                    {
                                        bfind = true;
                                        list_tmp = structData_SyncFan.Device[i].Content;
                                        if (bMain)
                                        {
                                            // A break on the first difference leaves the device
                                            // loop, since only this device's entry matters.
                                            if (DataCenter.CurrentMode != list_tmp[DataCenter.iCurIndex]._Mode)
                                            {
                                                bModify = true;
                                                break;
                                            }

                                            if ((DataCenter.bMBControl ? 1 : 0) != list_tmp[DataCenter.iCurIndex]._MBControl)
                                            {
                                                bModify = true;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            if ((DataCenter.bAllSync ? 1 : 0) != list_tmp[DataCenter.iCurIndex]._AllSync)
                                            {
                                                bModify = true;
                                                break;
                                            }
                                            if (DataCenter._CW_MainWindow != null)
                                            {
                                                // Each fan's Level_T and Level_D arrays are compared
                                                // element by element with SequenceEqual; a break
                                                // here leaves only the inner loop, but bModify is
                                                // already true and the break after the comparisons
                                                // ends the search.
                                                for (int j = 0; j < 5; j++)
                                                {
                                                    for (int l = 0; l < 10; l++)
                                                    {
                                                        if (!DataCenter._CW_MainWindow._Struct_CubeFan[3][j].Level_T.SequenceEqual(list_tmp[DataCenter.iCurIndex].SmartFAN_Info[j].Level_T))
                                                        {
                                                            bModify = true;
                                                            break;
                                                        }
                                                        if (!DataCenter._CW_MainWindow._Struct_CubeFan[3][j].Level_D.SequenceEqual(list_tmp[DataCenter.iCurIndex].SmartFAN_Info[j].Level_D))
                                                        {
                                                            bModify = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    }
                                }

                                // No stored entry for this device counts as unsaved.
                                if (!bfind)
                                    bModify = true;
                            }
                        }
                        else
                            bModify = true;
                    }
                    else
                        bModify = true;
                }
                else
                    bModify = true;
            }
            catch (Exception ex)
            {
                // A failure reports no change, so a broken cache does not raise the unsaved alert.
                bModify = false;
                DataCenter.Print("CheckProfile : " + ex.Message);
            }

            return bModify;
        }

        /// <summary>
        /// Reverts AllSync and the window's fan table to the selected slot in the cached document;
        /// mode and MBControl are left unchanged. It needs iCurIndex 0 or higher and iDevice above
        /// 0.
        /// </summary>
        internal static void RestoreProfile()
        {
            try
            {
                List<StructData_SyncFan.StructData_Device.StructData_Content> list_tmp = new List<StructData_SyncFan.StructData_Device.StructData_Content>();
                string sProfileData = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Cube Fan\\Data", DataCenter.PlatformInfo.CurUser);
                if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
                {
                    StructData_SyncFan structData_SyncFan = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
                    if (structData_SyncFan != null && structData_SyncFan.Device != null && structData_SyncFan.Device.Count>0 && DataCenter.iCurIndex > -1 && DataCenter.iDevice > 0)
                    {
                        bool bfind = false;
                        // The loop does not stop at a match, so with several matching entries the
                        // values of the last one remain.
                        for (int i = 0; i < structData_SyncFan.Device.Count; i++)
                        {
                            if (structData_SyncFan.Device[i]._Device == DataCenter.iDevice && structData_SyncFan.Device[i].Content != null && structData_SyncFan.Device[i].Content.Count>0)
                            {
                                bfind = true;
                                list_tmp = structData_SyncFan.Device[i].Content;
                                DataCenter.bAllSync = list_tmp[DataCenter.iCurIndex]._AllSync > 0 ? true : false;
                                if (DataCenter._CW_MainWindow != null)
                                    Array.Copy(list_tmp[DataCenter.iCurIndex].SmartFAN_Info, DataCenter._CW_MainWindow._Struct_CubeFan[3], 5);
                            }
                        }

                        if (!bfind)
                        {
                            // Only logged; the live state stays as it was.
                            DataCenter.Print("RestoreProfile : Can't find device...");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("RestoreProfile : " + ex.Message);
            }
        }
    }
}
