/*
 * Keeps per-device fan profiles in a JSON list read from the current user's registry data, and
 * mirrors the active slot into live state. Each entry matches a device by display name and holds
 * five slots of mode, all-sync value and 70 fan bytes. The live copies are MainData.CurrentMode,
 * MainData.iAllsync and bytes 280 to 349 of DataCenter.FanDatas_Common, chosen by
 * DataCenter.iCurIndex. Parse, CheckProfile and RestoreProfile reload the list from the registry,
 * while Save and InPut_Profile change the list already held. Parse and Save send the whole list as
 * UTF-8 JSON placed after the six leading bytes of MainData.CMD_Setkey_Coreliquid_Setting.
 */
using System.Collections.Generic;

namespace UC_Coreliquid
{
    /// <summary>
    /// One device's stored record. ArrMode, ArrAllsync and ArrFanData are each indexed by profile
    /// slot, and the code here builds them with five slots and 70 fan bytes per slot.
    /// </summary>
    public class Struct_FanData
    {
        [System.Runtime.Serialization.DataMember(Name = "DeviceDisplay")]
        public string DeviceDisplay { set; get; }
        [System.Runtime.Serialization.DataMember(Name = "ProfileIndex")]
        public int ProfileIndex { set; get; }//Profile Index
        [System.Runtime.Serialization.DataMember(Name = "Mode")]
        public int[] ArrMode { set; get; }
        [System.Runtime.Serialization.DataMember(Name = "Allsync")]
        public int[] ArrAllsync { set; get; }//0:Profile0 1:Profile1 2:Profile2 3:Profile3 4:Profile4 
        [System.Runtime.Serialization.DataMember(Name = "FanData")]
        public byte[][] ArrFanData { set; get; }//0:Profile0 1:Profile1 2:Profile2 3:Profile3 4:Profile4 
    }
    internal static class EX_ProfileData
    {
        /// <summary>
        /// This stays null until a load. Save does nothing while it is null, and InPut_Profile's
        /// loop throws on it, which is caught and logged.
        /// </summary>
        internal static List<Struct_FanData> _ArrProfileData = null;

        /// <summary>
        /// Loads the stored list and applies the entry for ArrDeviceStatus[0] to live state. When
        /// there is no list or no matching entry, it creates and sends a default entry. With
        /// bchangeprofile false, the stored ProfileIndex becomes the current slot; with true, the
        /// caller's iCurIndex is kept and that slot is loaded instead.
        /// </summary>
        internal static void Parse(bool bchangeprofile)
        {
            string strData = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\Data", DataCenter.PlatformInfo.CurUserSID);
            _ArrProfileData = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Struct_FanData>>(strData);
            // With no usable list, a one-entry list is built from the current live state.
            if (_ArrProfileData == null)
            {
                Struct_FanData _Struct_FanData = new Struct_FanData();
                _Struct_FanData.DeviceDisplay = DataCenter.ArrDeviceStatus[0].DeviceDisplay;
                _Struct_FanData.ProfileIndex = DataCenter.iCurIndex;
                _Struct_FanData.ArrMode = new int[5];
                // A negative mode is stored as 0. Only the current slot gets live values, and the
                // other four modes and all-sync values stay 0.
                _Struct_FanData.ArrMode[DataCenter.iCurIndex] = MainData.CurrentMode >= 0 ? MainData.CurrentMode : 0;
                _Struct_FanData.ArrAllsync = new int[5];
                _Struct_FanData.ArrAllsync[DataCenter.iCurIndex] = MainData.iAllsync;
                _Struct_FanData.ArrFanData = new byte[5][];
                for (int i = 0; i < _Struct_FanData.ArrFanData.Length; i++)
                {
                    // The current slot takes the live 70 bytes starting at offset 280, and every
                    // other slot takes the first 70 bytes of the custom default table.
                    _Struct_FanData.ArrFanData[i] = new byte[70];
                    if (i == DataCenter.iCurIndex)
                        System.Buffer.BlockCopy(DataCenter.FanDatas_Common, 280, _Struct_FanData.ArrFanData[DataCenter.iCurIndex], 0, 70);
                    else
                        System.Buffer.BlockCopy(DataCenter.FanDatas_CustomDefault, 0, _Struct_FanData.ArrFanData[i], 0, 70);
                }
                _ArrProfileData = new List<Struct_FanData>();
                _ArrProfileData.Add(_Struct_FanData);
                DataCenter.ProfileData = CS_CommonAPI.EX_JSON.JSONSerializer<List<Struct_FanData>>(_ArrProfileData);

                System.Byte[] data = System.Text.Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<List<Struct_FanData>>(_ArrProfileData));
                // Array.Resize keeps the first six command bytes and the JSON follows them. For
                // example, a 200-byte JSON makes a 206-byte buffer with the JSON at indexes 6 to
                // 205.
                System.Array.Resize(ref MainData.CMD_Setkey_Coreliquid_Setting, 6 + data.Length);
                System.Array.Copy(data, 0, MainData.CMD_Setkey_Coreliquid_Setting, 6, data.Length);

                data = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, MainData.CMD_Setkey_Coreliquid_Setting);
            }
            else
            {
                DataCenter.ProfileData = strData;
                //Find FanData
                bool bFind = false;
                for (int i = 0; i < _ArrProfileData.Count; i++)
                {
                    if (DataCenter.ArrDeviceStatus[0].DeviceDisplay.Equals(_ArrProfileData[i].DeviceDisplay))
                    {
                        if(!bchangeprofile)
                            DataCenter.iCurIndex = _ArrProfileData[i].ProfileIndex;
                        // iCurIndex must already lie in 0..4 here, or the slot lookups throw.
                        MainData.CurrentMode = _ArrProfileData[i].ArrMode[DataCenter.iCurIndex];
                        MainData.iAllsync = _ArrProfileData[i].ArrAllsync[DataCenter.iCurIndex];
                        // The copy length follows the stored slot's own array length.
                        System.Buffer.BlockCopy(_ArrProfileData[i].ArrFanData[DataCenter.iCurIndex], 0, DataCenter.FanDatas_Common, 280, _ArrProfileData[i].ArrFanData[DataCenter.iCurIndex].Length);
                        bFind = true;
                        break;
                    }
                }
                // A device with no entry yet is appended with the same defaults as for an empty
                // list, and the whole list is then sent.
                if (!bFind)
                {
                    Struct_FanData _Struct_FanData = new Struct_FanData();
                    _Struct_FanData.DeviceDisplay = DataCenter.ArrDeviceStatus[0].DeviceDisplay;
                    _Struct_FanData.ProfileIndex = DataCenter.iCurIndex;
                    _Struct_FanData.ArrMode = new int[5];
                    _Struct_FanData.ArrMode[DataCenter.iCurIndex] = MainData.CurrentMode >= 0 ? MainData.CurrentMode : 0;
                    _Struct_FanData.ArrAllsync = new int[5];
                    _Struct_FanData.ArrAllsync[DataCenter.iCurIndex] = MainData.iAllsync;
                    _Struct_FanData.ArrFanData = new byte[5][];
                    for (int i = 0; i < _Struct_FanData.ArrFanData.Length; i++)
                    {
                        _Struct_FanData.ArrFanData[i] = new byte[70];
                        if (i == DataCenter.iCurIndex)
                            System.Buffer.BlockCopy(DataCenter.FanDatas_Common, 280, _Struct_FanData.ArrFanData[DataCenter.iCurIndex], 0, 70);
                        else
                            System.Buffer.BlockCopy(DataCenter.FanDatas_CustomDefault, 0, _Struct_FanData.ArrFanData[i], 0, 70);
                    }
                    _ArrProfileData.Add(_Struct_FanData);
                    DataCenter.ProfileData = CS_CommonAPI.EX_JSON.JSONSerializer<List<Struct_FanData>>(_ArrProfileData);

                    System.Byte[] data = System.Text.Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<List<Struct_FanData>>(_ArrProfileData));
                    System.Array.Resize(ref MainData.CMD_Setkey_Coreliquid_Setting, 6 + data.Length);
                    System.Array.Copy(data, 0, MainData.CMD_Setkey_Coreliquid_Setting, 6, data.Length);

                    data = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, MainData.CMD_Setkey_Coreliquid_Setting);
                }
            }
        }

        /// <summary>
        /// Copies the parts of live state chosen by iSaveMode into every entry matching the current
        /// device, then sends the whole list. Mode 0 resends unchanged, 1 stores the slot index, 2
        /// the mode (negative stored as 0), 3 the fan bytes and all-sync value, and 4 all of these.
        /// Any other mode, no match, or an unloaded list sends nothing.
        /// </summary>
        internal static void Save(int iSaveMode)
        {
            if (_ArrProfileData != null)
            {
                bool bChange = false;
                for (int i = 0; i < _ArrProfileData.Count; i++)
                {
                    if (_ArrProfileData[i].DeviceDisplay.Equals(DataCenter.ArrDeviceStatus[0].DeviceDisplay))
                    {
                        switch (iSaveMode)
                        {
                            case 0://Save_Profile
                                bChange = true;
                                break;
                            case 1://Save_ProfileIndex
                                _ArrProfileData[i].ProfileIndex = DataCenter.iCurIndex;
                                bChange = true;
                                break;
                            case 2://Save_Mode
                                _ArrProfileData[i].ArrMode[DataCenter.iCurIndex] = MainData.CurrentMode >= 0 ? MainData.CurrentMode : 0;
                                bChange = true;
                                break;
                            case 3://Save_FanData
                                System.Buffer.BlockCopy(DataCenter.FanDatas_Common, 280, _ArrProfileData[i].ArrFanData[DataCenter.iCurIndex], 0, 70);
                                _ArrProfileData[i].ArrAllsync[DataCenter.iCurIndex] = MainData.iAllsync;
                                bChange = true;
                                break;
                            case 4://Save_All
                                _ArrProfileData[i].ProfileIndex = DataCenter.iCurIndex;
                                _ArrProfileData[i].ArrMode[DataCenter.iCurIndex] = MainData.CurrentMode >= 0 ? MainData.CurrentMode : 0;
                                _ArrProfileData[i].ArrAllsync[DataCenter.iCurIndex] = MainData.iAllsync;
                                System.Buffer.BlockCopy(DataCenter.FanDatas_Common, 280, _ArrProfileData[i].ArrFanData[DataCenter.iCurIndex], 0, 70);
                                bChange = true;
                                break;
                        }
                    }
                }
                // This uses the same framing as Parse: six command bytes, then the UTF-8 JSON.
                if (bChange)
                {
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<List<Struct_FanData>>(_ArrProfileData));
                    System.Array.Resize(ref MainData.CMD_Setkey_Coreliquid_Setting, 6 + data.Length);
                    System.Array.Copy(data, 0, MainData.CMD_Setkey_Coreliquid_Setting, 6, data.Length);

                    data = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, MainData.CMD_Setkey_Coreliquid_Setting);
                }
            }
        }

        /// <summary>
        /// Replaces the current device's entry with one record parsed from sInPut, then loads that
        /// record's own ProfileIndex slot into live state. DataCenter.iCurIndex is not changed, and
        /// nothing is sent here. An empty or null sInPut does nothing, and exceptions such as a fan
        /// slot shorter than 70 bytes are logged instead of thrown.
        /// </summary>
        internal static void InPut_Profile(string sInPut = "")
        {
            try
            {
                if (!string.IsNullOrEmpty(sInPut))
                {
                    for (int i = 0; i < _ArrProfileData.Count; i++)
                    {
                        if (_ArrProfileData[i].DeviceDisplay.Equals(DataCenter.ArrDeviceStatus[0].DeviceDisplay))
                        {
                            Struct_FanData _Struct_FanData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Struct_FanData>(sInPut);
                            if (_Struct_FanData != null && _ArrProfileData != null)
                            {
                                _ArrProfileData[i] = _Struct_FanData;
                                MainData.CurrentMode = _ArrProfileData[i].ArrMode[_ArrProfileData[i].ProfileIndex];
                                MainData.iAllsync = _ArrProfileData[i].ArrAllsync[_ArrProfileData[i].ProfileIndex];
                                System.Buffer.BlockCopy(_ArrProfileData[i].ArrFanData[_ArrProfileData[i].ProfileIndex], 0, DataCenter.FanDatas_Common, 280, 70);
                            }
                        }
                    }
                }
            }
            catch(System.Exception e)
            {
                DataCenter.Print("InPut_Profile : " + e.Message);
            }
        }

        /// <summary>
        /// Reloads the list and reports whether live state differs from it for the current device
        /// and slot. With bMain it compares only the mode, and a negative live mode counts as no
        /// change; otherwise it compares the 70 fan bytes first and then the all-sync value. A
        /// missing device entry, or a non-empty stored string that yields no entries, counts as a
        /// change. No current slot, or MainData.iDevice of 0 or less, counts as none.
        /// </summary>
        internal static bool CheckProfile(bool bMain = false)
        {
            bool bChange = false;
            string strData = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\Data", DataCenter.PlatformInfo.CurUserSID);
            // This replaces _ArrProfileData, so edits held only in that list are lost after this
            // call.
            _ArrProfileData = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Struct_FanData>>(strData);
            if (_ArrProfileData != null && _ArrProfileData.Count > 0)
            {
                if (DataCenter.iCurIndex < 0 || MainData.iDevice <= 0)
                    bChange = false;
                else
                {
                    bool bFind = false;
                    for (int i = 0; i < _ArrProfileData.Count; i++)
                    {
                        if (_ArrProfileData[i].DeviceDisplay.Equals(DataCenter.ArrDeviceStatus[0].DeviceDisplay))
                        {
                            bFind = true;
                            if (bMain)
                            {
                                if (MainData.CurrentMode < 0)
                                {
                                    bChange = false;
                                    break;
                                }
                                if (MainData.CurrentMode == _ArrProfileData[i].ArrMode[DataCenter.iCurIndex])
                                    break;
                                else
                                {
                                    bChange = true;
                                    break;
                                }
                            }
                            else
                            {
                                byte[] tmpData = new byte[70];
                                System.Buffer.BlockCopy(DataCenter.FanDatas_Common, 280, tmpData, 0, 70);
                                // Example: equal fan bytes with a stored all-sync of 1 and a live
                                // value of 0 fall through to the last branch and report a change.
                                bChange = !System.Linq.Enumerable.SequenceEqual(tmpData, _ArrProfileData[i].ArrFanData[DataCenter.iCurIndex]);
                                if (bChange)
                                    break;
                                else if (MainData.iAllsync == _ArrProfileData[i].ArrAllsync[DataCenter.iCurIndex])
                                    break;
                                else
                                {
                                    bChange = true;
                                    break;
                                }
                            }
                        }
                    }
                    //3. Add Device
                    if (!bFind)
                        bChange = true;
                }
            }
            else if (!string.IsNullOrEmpty(strData))
                bChange = true;

            return bChange;
        }

        /// <summary>
        /// Reloads the list and copies the current slot's stored fan bytes and all-sync value back
        /// into live state, leaving the mode untouched. If several entries match, the last one wins
        /// because the loop does not stop. Nothing happens without a current slot or with
        /// MainData.iDevice of 0 or less.
        /// </summary>
        internal static void RestoreProfile()
        {
            string strData = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\Data", DataCenter.PlatformInfo.CurUserSID);
            _ArrProfileData = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Struct_FanData>>(strData);
            if (_ArrProfileData != null && _ArrProfileData.Count > 0 && DataCenter.iCurIndex > -1 && MainData.iDevice > 0)
            {
                bool bFind = false;
                for (int i = 0; i < _ArrProfileData.Count; i++)
                {
                    if (_ArrProfileData[i].DeviceDisplay.Equals(DataCenter.ArrDeviceStatus[0].DeviceDisplay))
                    {
                        bFind = true;
                        System.Buffer.BlockCopy(_ArrProfileData[i].ArrFanData[DataCenter.iCurIndex], 0, DataCenter.FanDatas_Common, 280, 70);
                        MainData.iAllsync = _ArrProfileData[i].ArrAllsync[DataCenter.iCurIndex];
                    }
                }
                if (!bFind)
                    DataCenter.Print("RestoreProfile : Can't find device...");
            }
        }
    }
}
