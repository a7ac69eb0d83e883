/*
 * Declares the data-contract types for packages, support filters, definitions and cloud settings
 * read from JSON. Only members marked DataMember are serialized, under the name given in the
 * attribute. The unmarked members (IsDefined, UpdateType, IsSupport, Installed, UpdateStatus,
 * Priority, Dict_Extended and the Array_ properties) hold runtime state. In Define_Package and
 * Define_Package_NB, the version string setters parse the text into four-slot int arrays, so every
 * assignment, including one made by a deserializer, refreshes the matching array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Newtonsoft.Json.Linq;
using static PELRAVEL.CentralServer.DataCenter;
using CS_CommonAPI;
using System.Runtime.Serialization;
using Enum_DefineTypeID = API_Support.Enum_DefineTypeID;
using Newtonsoft.Json;
using int32 = System.Int32;

namespace PELRAVEL.CentralServer
{
    #region PELRAVEL data structs
    //-------------------------------------------------------------------------------------------
    //PELRAVEL data structs
    //----------------------------------------------------------------- --------------------------
    [DataContract]
    public class SupportContent
    {
        /// <summary>
        /// Holds allow and deny lists for platform, language IDs, device types, device IDs and MIA
        /// values. Each device ID entry is itself an array of strings, so DeviceID and DenyDeviceID
        /// are jagged.
        /// </summary>
        [DataMember(Name = "OnlyIntel")]
        public UInt32 OnlyIntel { get; set; }
        [DataMember(Name = "DenyNB")]
        public UInt32 DenyNB { get; set; }
        [DataMember(Name = "Platform")]
        public string Platform { get; set; }
        [DataMember(Name = "Allow")]
        public string[] Allow { get; set; }
        [DataMember(Name = "Deny")]
        public string[] Deny { get; set; }
        [DataMember(Name = "AllowLangID")]
        public UInt32[] AllowLangID { get; set; }
        [DataMember(Name = "DenyLangID")]
        public UInt32[] DenyLangID { get; set; }
        [DataMember(Name = "DeviceType")]
        public string[] DeviceType { get; set; }
        [DataMember(Name = "DeviceID")]
        public string[][] DeviceID { get; set; }
        [DataMember(Name = "DenyDeviceType")]
        public string[] DenyDeviceType { get; set; }
        [DataMember(Name = "DenyDeviceID")]
        public string[][] DenyDeviceID { get; set; }
        [DataMember(Name = "AllowMIA")]
        public string[] AllowMIA { get; set; }
        [DataMember(Name = "DenyMIA")]
        public string[] DenyMIA { get; set; }

    }
    /// <summary>
    /// The contract name is set explicitly; every member is a string whose key matches its property
    /// name.
    /// </summary>
    [DataContract(Name = "registration_product")]
    public class registration_product
    {
        [DataMember(Name = "DataType")]
        public string DataType { get; set; }
        [DataMember(Name = "email")]
        public string email { get; set; }
        [DataMember(Name = "SN")]
        public string SN { get; set; }
        [DataMember(Name = "ProductName")]
        public string ProductName { get; set; }
        [DataMember(Name = "purchase_date")]
        public string purchase_date { get; set; }
        [DataMember(Name = "where_to_buy")]
        public string where_to_buy { get; set; }
        [DataMember(Name = "store_name")]
        public string store_name { get; set; }
        [DataMember(Name = "country")]
        public string country { get; set; }
        [DataMember(Name = "language")]
        public string language { get; set; }
        [DataMember(Name = "mac")]
        public string mac { get; set; }
        [DataMember(Name = "sid")]
        public string sid { get; set; }
        [DataMember(Name = "sType")]
        public string sType { get; set; }
        [DataMember(Name = "WebType")]
        public string WebType { get; set; }
    }
    [DataContract]
    public class Define_ID
    {
        /// <summary>
        /// Order fixes the element order, 1 to 9, when this type is written.
        /// </summary>
        [DataMember(Name = "Name", Order = 1)]
        public string Name { get; set; }
        [DataMember(Name = "ID", Order = 2)]
        public int[] ID { get; set; }
        [DataMember(Name = "Priority", Order = 3)]
        public int Priority { get; set; }
        [DataMember(Name = "TypeID", Order = 4)]
        public Enum_DefineTypeID[] TypeID { get; set; }
        [DataMember(Name = "ExtID", Order = 5)]
        public int[] ExtID { get; set; }
        [DataMember(Name = "DisplayStr", Order = 6)]
        public string[] DisplayStr { get; set; }
        [DataMember(Name = "Description", Order = 7)]
        public string[] Description { get; set; }
        [DataMember(Name = "Permission", Order = 8)]
        public int Permission { get; set; }
        [DataMember(Name = "FeedBackState", Order = 9)]
        public int FeedBackState { get; set; }

        /// <summary>
        /// Has no DataMember, so it is never read from or written to the data and starts as false.
        /// </summary>
        public bool IsDefined { get; set; }
    }

    [DataContract]
    public class Define_Store
    {
        [DataMember(Name = "iType")]
        public int iType { get; set; }
        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; }
        [DataMember(Name = "Url")]
        public string Url { get; set; }
        [DataMember(Name = "Description")]
        public string Description { get; set; }
        /// <summary>
        /// DeviceID is a list here, unlike the jagged arrays in SupportContent.
        /// </summary>
        [DataMember(Name = "DeviceID")]
        public List<string> DeviceID { get; set; }
    }
    [DataContract]
    public class Define_LU_Type
    {
        [DataMember(Name = "TypeID")]
        public int TypeID { get; set; }
        [DataMember(Name = "TypeName")]
        public string TypeName { get; set; }
        [DataMember(Name = "Level")]
        public int Level { get; set; }
    }
    [DataContract]
    public class Define_Package
    {
        /// <summary>
        /// A public field without DataMember; it stays at the enum's default unless code sets it.
        /// </summary>
        public Enum_UpdateType UpdateType;
        [DataMember(Name = "Modify")]
        public string Modify { get; set; }
        [DataMember(Name = "Component")]
        public string Component { get; set; }
        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; }
        [DataMember(Name = "TypeID")]
        public int TypeID { get; set; }
        [DataMember(Name = "TypeName")]
        public string TypeName { get; set; }
        [DataMember(Name = "Level")]
        public int Level { get; set; }

        [DataMember(Name = "File")]
        public string File { get; set; }
        [DataMember(Name = "CRC")]
        public string CRC { get; set; }
        [DataMember(Name = "Parameter")]
        public string Parameter { get; set; }

        /// <summary>
        /// Stays null until OnlineVer is assigned, because the backing field's initializer does not
        /// run the setter.
        /// </summary>
        public Int32[] Array_OnlineVer { get; set; }
        private string _OnlineVer = "";
        /// <summary>
        /// Each dot-separated part fills the next slot: "1.2.3" gives [1,2,3,0]. A non-numeric part
        /// such as "1.2.x", or a fifth part that runs past the four slots, throws inside the try
        /// and is caught, leaving all four slots at 0. Null or empty input also leaves zeros.
        /// </summary>
        [DataMember(Name = "OnlineVer")]
        public string OnlineVer { get { return _OnlineVer; } set { _OnlineVer = value;     Array_OnlineVer = new Int32[4];    if (!String.IsNullOrEmpty(value)){try{String[] version = value.Split('.');      for (int i = 0; i < version.Length; i++){Array_OnlineVer[i] = Convert.ToInt32(version[i]);}}catch {Array_OnlineVer = new Int32[4];}}} }

        public Int32[] Array_LocalVer { get; set; }
        private string _LocalVer = "";
        [DataMember(Name = "LocalVer")]
        public string LocalVer
        {
            get { return _LocalVer; }
            set
            {
                _LocalVer = value;
                Array_LocalVer = new Int32[4];
                // A null or empty local version marks the package as installable. A non-empty
                // value leaves UpdateStatus as it was, so any later assignment to UpdateStatus
                // wins.
                if (String.IsNullOrEmpty(value))
                    UpdateStatus = Enum_UpdateStatus.CanInstall;
                else
                {
                    try
                    {
                        String[] version = value.Split('.');
                        for (int i = 0; i < version.Length; i++)
                        {
                            Array_LocalVer[i] = Convert.ToInt32(version[i]);
                        }
                    }
                    catch
                    {
                        // A fresh array discards slots filled before the failing part, so "2.a"
                        // ends as [0,0,0,0], not [2,0,0,0].
                        Array_LocalVer = new Int32[4];
                    }
                    
                }
            }
        }

        public Int32[] Array_UpdateMinVer { get; set; }
        private String _UpdateMinVer = "";
        /// <summary>
        /// The serialized key is spelled UpdateMminVer, and incoming data must use that spelling
        /// for this property to be set.
        /// </summary>
        [DataMember(Name = "UpdateMminVer")]
        public string UpdateMinVer
        {
            get { return _UpdateMinVer; }
            set
            {
                _UpdateMinVer = value;
                Array_UpdateMinVer = new Int32[4];
                // There is no try/catch here, so a non-numeric part or more than four parts throws
                // out of the setter to whoever assigns the value.
                if (!String.IsNullOrEmpty(value))
                {
                    String[] sArray = value.Split('.');
                    for (int i = 0; i < sArray.Length;i++)
                    {
                        Array_UpdateMinVer[i] = Convert.ToInt32(sArray[i]);
                    }
                }
            }
        }

        [DataMember(Name = "Size")]
        public Int64 Size { get; set; }
        [DataMember(Name = "Device")]
        public Int32 Device { get; set; }
        [DataMember(Name = "WebPath")]
        public string WebPath { get; set; }
        [DataMember(Name = "LocalPath")]
        public string LocalPath { get; set; }

        [DataMember(Name = "Description")]
        public string Description { get; set; }
        [DataMember(Name = "TimeOut")]
        public Int32 TimeOut { get; set; }

        /// <summary>
        /// IsSupport, Installed, UpdateStatus and Priority have no DataMember, so only code sets
        /// them.
        /// </summary>
        public bool IsSupport { get; set; }
        [DataMember(Name = "HardwareId")]
        public string HardwareId { get; set; }
        public Int32 Installed { get; set; }
        [DataMember(Name = "InstallReboot")]
        public int InstallReboot { get; set; }
        [DataMember(Name = "ShowUI")]
        public int ShowUI { get; set; }
        public Enum_UpdateStatus UpdateStatus { get; set; }
        /// <summary>
        /// The nested filter block; it stays null when the data supplies no Support object.
        /// </summary>
        [DataMember(Name = "Support")]
        public SupportContent Support { get; set; }
        public Int32 Priority { get; set; }
        [DataMember(Name = "FileType")]
        public Int32 FileType { get; set; }
    }
    [DataContract]
    public class CloudSetting
    {
        /// <summary>
        /// The properties carry a List_ prefix, but the data keys do not.
        /// </summary>
        [DataMember(Name = "AllowLangID")]
        public List<UInt32> List_AllowLangID { get; set; }
        [DataMember(Name = "DenyLangID")]
        public List<UInt32> List_DenyLangID { get; set; }

        [DataMember(Name = "SyncMode")]
        public int SyncMode { get; set; }
        [DataMember(Name = "SyncCycle")]
        public int SyncCycle { get; set; }
        [DataMember(Name = "SupportCodeData")]
        public int SupportCodeData { get; set; }

        [DataMember(Name = "FilterFormat1")]
        public List<string> List_FilterFormat1 { get; set; }
        [DataMember(Name = "FilterFormat2")]
        public List<string> List_FilterFormat2 { get; set; }

        [DataMember(Name = "Cloud_URL")]
        public string Cloud_URL {  get; set; }
        [DataMember(Name = "Cloud_ID")]
        public string Cloud_ID { get; set; }
    }
    [DataContract]
    public class CloudSetting_V2
    {
        [DataMember(Name = "SyncMode")]
        public int SyncMode { get; set; }
        [DataMember(Name = "SyncCycle")]
        public int SyncCycle { get; set; }
        [DataMember(Name = "CloudType")]
        public string CloudType { get; set; }
        [DataMember(Name = "ID")]
        public string ID { get; set; }
        [DataMember(Name = "URL")]
        public string URL { get; set; }

        /// <summary>
        /// Has no DataMember, so deserialization leaves it null; extended values arrive only
        /// through ExtendedName and ExtendedData.
        /// </summary>
        public Dictionary<string, string> Dict_Extended { get; set; }
        /// <summary>
        /// Both keys contain a space, and the data must match them exactly.
        /// </summary>
        [DataMember(Name = "Extended Name")]
        public List<string> ExtendedName { get; set; }
        [DataMember(Name = "Extended Data")]
        public List<string> ExtendedData { get; set; }
    }
    [DataContract]
    public class Define_Package_NB
    {
        [DataMember(Name = "Component")]
        public string Component { get; set; }
        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; }
        [DataMember(Name = "File")]
        public string File { get; set; }
        [DataMember(Name = "CRC")]
        public string CRC { get; set; }
        [DataMember(Name = "Parameter")]
        public string Parameter { get; set; }

        public Int32[] Array_OnlineVer { get; set; }
        private string _OnlineVer = "";
        /// <summary>
        /// Parses the same way as Define_Package.OnlineVer, with the same all-zero fallback.
        /// </summary>
        [DataMember(Name = "OnlineVer")]
        public string OnlineVer { get { return _OnlineVer; } set { _OnlineVer = value; Array_OnlineVer = new Int32[4]; if (!String.IsNullOrEmpty(value)) { try { String[] version = value.Split('.'); for (int i = 0; i < version.Length; i++) { Array_OnlineVer[i] = Convert.ToInt32(version[i]); } } catch { Array_OnlineVer = new Int32[4]; } } } }

        public Int32[] Array_LocalVer { get; set; }
        private string _LocalVer = "";
        /// <summary>
        /// Unlike Define_Package.LocalVer, an empty value changes no status here; it only leaves
        /// the array at zeros.
        /// </summary>
        [DataMember(Name = "LocalVer")]
        public string LocalVer
        {
            get { return _LocalVer; }
            set
            {
                _LocalVer = value;
                Array_LocalVer = new Int32[4];
                if (!String.IsNullOrEmpty(value))
                {
                    try
                    {
                        String[] version = value.Split('.');
                        for (int i = 0; i < version.Length; i++)
                        {
                            Array_LocalVer[i] = Convert.ToInt32(version[i]);
                        }
                    }
                    catch
                    {
                        Array_LocalVer = new Int32[4];
                    }
                }
            }
        }

        [DataMember(Name = "Size")]
        public Int64 Size { get; set; }
        [DataMember(Name = "WebPath")]
        public string WebPath { get; set; }
        [DataMember(Name = "Description")]
        public string Description { get; set; }
        [DataMember(Name = "InstallReboot")]
        public int InstallReboot { get; set; }
        /// <summary>
        /// Starts at -1 when an instance is constructed; a value in the data replaces it.
        /// </summary>
        [DataMember(Name = "InstallStatus")]
        public int InstallStatus { get; set; } = -1;
    }
    [DataContract]
    public class Struct_APIStatus
    {
        [DataMember(Name = "Component")]
        public string Component { get; set; }
    }
    #endregion
}
