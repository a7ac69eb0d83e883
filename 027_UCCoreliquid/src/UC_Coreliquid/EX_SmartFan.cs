/*
 * Declares data contracts for fan settings exchanged as JSON, and loads one of them from the
 * registry. StructData_SyncFan nests a list of devices; each device has profile and device numbers
 * and a list of contents, and each content pairs a mode with SmartFAN info records.
 * Struct_ProfileFanData holds a device's name, numeric ID, profile index, mode and per-profile fan
 * tables. LoadProfile deserializes an array of that type and uses it to set the device index and
 * current mode.
 */
using System.Collections.Generic;

namespace UC_Coreliquid
{
    internal class EX_SmartFan
    {
        /// <summary>
        /// 系統交換資料結構
        /// </summary>
        [System.Runtime.Serialization.DataContract(Name = "StructData_SyncFan")]
        public class StructData_SyncFan
        {
            [System.Runtime.Serialization.DataMember(Name = "Device")]
            public List<StructData_Device> Device { set; get; }

            /// <summary>
            /// 資料結構_Device
            /// </summary>
            [System.Runtime.Serialization.DataContract(Name = "Device")]
            public class StructData_Device
            {
                [System.Runtime.Serialization.DataMember(Name = "Profile")]
                public int _Profile { set; get; }
                [System.Runtime.Serialization.DataMember(Name = "Device")]
                public int _Device { set; get; }
                [System.Runtime.Serialization.DataMember(Name = "Content")]
                public List<StructData_Content> Content { set; get; }

                /// <summary>
                /// 資料結構_Content
                /// </summary>
                [System.Runtime.Serialization.DataContract(Name = "Content")]
                public class StructData_Content
                {
                    [System.Runtime.Serialization.DataMember(Name = "Mode")]
                    public int _Mode { set; get; }
                    [System.Runtime.Serialization.DataMember(Name = "SmartFAN_Info")]
                    public CS_CommonAPI.Struct_Info_SmartFAN[] SmartFAN_Info;
                }
            }
        }
        public class Struct_ProfileFanData
        {
            [System.Runtime.Serialization.DataMember(Name = "DeviceName")]
            public string DeviceName { set; get; }
            ///<summary>
            ///Device ID
            ///</summary>
            [System.Runtime.Serialization.DataMember(Name = "DeviceID")]
            public int iDevice { set; get; }
            [System.Runtime.Serialization.DataMember(Name = "ProfileIndex")]
            public int ProfileIndex { set; get; }
            [System.Runtime.Serialization.DataMember(Name = "Mode")]
            public int Mode { set; get; }
            [System.Runtime.Serialization.DataMember(Name = "FanDatas")]
            public Struct_ProfileData[] ArrFanData { set; get; }

            /// <summary>
            /// Holds one profile's pair of two-dimensional byte tables, named SmartFan_T and
            /// SmartFan_D in JSON.
            /// </summary>
            public class Struct_ProfileData
            {
                [System.Runtime.Serialization.DataMember(Name = "SmartFan_T")]
                public byte[,] SmartFan_T { set; get; }
                [System.Runtime.Serialization.DataMember(Name = "SmartFan_D")]
                public byte[,] SmartFan_D { set; get; }
            }
        }

        /// <summary>
        /// Set only by LoadProfile, and only when the stored value is not blank.
        /// </summary>
        internal Struct_ProfileFanData[] ArrProfileFanData;

        internal void LoadProfile()
        {
            // This reads the same registry path that EX_ProfileData uses, but keyed by CurUser
            // instead of CurUserSID, and expects an array of Struct_ProfileFanData instead of a
            // list of Struct_FanData.
            string profile = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\Data", DataCenter.PlatformInfo.CurUser);
                if (!string.IsNullOrWhiteSpace(profile))
                {
                ArrProfileFanData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Struct_ProfileFanData[]>(profile);
                if (ArrProfileFanData != null)
                {
                    for (int i = 0; i < ArrProfileFanData.Length; i++)
                    {
                        // Entries match on the numeric device ID. If several match, the last one
                        // sets MainData.iDeviceIndex and CurrentMode; with no match, both keep
                        // their earlier values.
                        if (ArrProfileFanData[i].iDevice == MainData.iDevice)
                        {
                            MainData.iDeviceIndex = i;
                            MainData.CurrentMode = ArrProfileFanData[i].Mode;
                        }
                    }
                }
            }
        }
    }
}
