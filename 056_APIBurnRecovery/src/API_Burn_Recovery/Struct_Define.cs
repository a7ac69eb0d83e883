/*
 * Defines the enums and data contracts that describe update packages, their versions and the base
 * configuration (IDs, stores, cloud settings, push rules) exchanged with the cloud.
 * Define_BaseData is the root of that configuration, nesting lists of Define_ID, CloudSetting_V2,
 * Define_Store, Define_LU_Type and PushData plus one CloudSetting. Define_PackageData holds the
 * Define_UpdateDat list and auto-remove rules. Define_Package and Define_Package_NB parse dotted
 * version strings into four-int arrays inside the property setters, so assigning the string is the
 * only way those arrays are rebuilt. Members without a DataMember attribute are runtime state,
 * never serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.Serialization;
using System.IO;
using System.Xml.Serialization;
using CS_CommonAPI;
using Enum_DefineTypeID = API_Support.Enum_DefineTypeID;

namespace API_Burn_Recovery
{
    /// <summary>
    /// MB_BIOS is 1 and VGA_BIOS is 2 here, but they are 5 and 4 in Enum_UpdateType, while LED_FW
    /// and eSIO_FW are 6 and 7 in both; casting one enum to the other by number does not keep the
    /// BIOS kinds, so convert with an explicit mapping.
    /// </summary>
    public enum Enum_ScanType
    {
        MB_BIOS = 1,
        VGA_BIOS = 2,
        MB_DRV = 3,
        PELRAVEL_UTL = 4,
        OTHER_UTL = 5,
        LED_FW = 6,
        eSIO_FW = 7
    };

    /// <summary>
    /// None (0) is what a new Define_Package starts with; the LocalVer setter moves it to
    /// CanInstall when the local version is empty.
    /// </summary>
    public enum Enum_UpdateStatus
    {
        None = 0,
        NotNeed = 1,
        CanUpdate = 2,
        CanInstall = 3,
        Install = 4,
        DependentInstall = 5,
        ForceInstall = 6
    }

    public enum Enum_UpdateType
	{
		None = 0,
		Utility =1,
		Utility_Optional=2,
		Driver = 3,
		VGA_BIOS = 4,
        MB_BIOS = 5,
        LED_FW = 6,
        eSIO_FW =7
	};

    /// <summary>
    /// The Order values 1 to 9 fix the sequence of members when serialized; insert new members with
    /// an Order that keeps that sequence.
    /// </summary>
    [DataContract]
    public  class Define_ID
    {
        //@ API_Interface.get_delL_file_name用,get_device_name
        //@ 需對應srID_en.xml, srID_cn.xml
        [DataMember(Name = "Name", Order = 1)]
        public string Name { get; set; }        //@ XML

        [DataMember(Name = "ID", Order = 2)]
        public int[] ID { get; set; }           //@ XML

        [DataMember(Name = "Priority", Order = 3)]
        public int Priority { get; set; }       //@ XML

        //NotebookComponentType值
        [DataMember(Name = "TypeID", Order = 4)]
        public Enum_DefineTypeID[] TypeID { get; set; }       //@ XML

        /// <summary>
        /// 本機安裝以驅動的檢查方式.需大於2個條件
        /// Win7(DISPLAY\LGD040B, 3&822EFD8&1&00060001)
        /// Win8以上(PCI\VEN_8086&DEV_7A16&SUBSYS_3C24154D&REV_01)
        /// 當TypeID = {22}..檢查0x8005:完全比對Hardware ID,0x8050:完全比對驅動程式
        /// </summary>
        [DataMember(Name = "ExtID", Order = 5)]
        public int[] ExtID { get; set; }       //@ XML

        /// <summary>
        /// /// 和log顯示在DayData其他的都不用顯示,這種多國語系是透過資料庫顯示的.GUI直接顯示這個
        /// </summary>
        [DataMember(Name = "DisplayStr", Order = 6)]
        public string[] DisplayStr { get; set; }        //@ XML
        
        [DataMember(Name = "Description", Order = 7)]
        public string[] Description { get; set; }        //@ XML

        //軟體管理權限:utility iconPic, footPic[]
        //bit0: 顯示圖示... 0=disable, 1=enable
        //bit1: 顯示底國圖示...顯示為RA成功, 0=disable, 1=enable
        //1:顯示圖式..2:不顯示圖式也不back page (RA) 即成功
        [DataMember(Name = "Permission", Order = 8)]
        public int Permission { get; set; }       //@ XML

        // 0:disable..show button enable, 1:enable..show feedback UI
        [DataMember(Name = "FeedBackState", Order = 9)]
        public int FeedBackState { get; set; }       //@ XML

        /// <summary>
        /// Has no DataMember, so it is never read from or written to the data and is false until
        /// code sets it.
        /// </summary>
        public bool IsDefined { get; set; }

        public Define_ID()
        {
        }
        
    }

    /// <summary>
    /// DeviceID is a List with no initializer, so it stays null when the key is absent.
    /// </summary>
    [DataContract]
    public class Define_Store
    {
        [DataMember(Name = "iType")]        //@ JSON
        public int iType { get; set; }

        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; }

        [DataMember(Name = "Url")]
        public string Url { get; set; }     //@ JSON
        
        [DataMember(Name = "Description")]
        public string Description { get; set; }     //@ JSON

        [DataMember(Name = "DeviceID")]
        public List<string> DeviceID { get; set; }     //@ JSON

        public Define_Store()
        {
        }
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

        public Define_LU_Type()
        {
        }
    }

    [DataContract]
    public class Define_Package
    {
        /// <summary>
        /// A plain public field with no DataMember, so it is not serialized and stays
        /// Enum_UpdateType.None until code assigns it.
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
        public string TypeName { get; set; }         //@ JSON


        [DataMember(Name = "Level")]
        public int Level { get; set; }

        [DataMember(Name = "File")]
        public string File { get; set; }            //@ JSON

        [DataMember(Name = "CRC")]
        public string CRC { get; set; }         //@ JSON

        [DataMember(Name = "Parameter")]
        public string Parameter { get; set; }       //@ JSON

        /// <summary>
        /// Filled only by the OnlineVer setter: null on a new object until OnlineVer is assigned,
        /// then a four-element array.
        /// </summary>
        public int[] Array_OnlineVer { get; set; }

        /// <summary>
        /// Starts as "" so the getter returns an empty string, not null, on an object created with
        /// new.
        /// </summary>
        private string _OnlineVer = "";
        [DataMember(Name = "OnlineVer")]
        public string OnlineVer
        {
            get { return _OnlineVer; }
            set
            {
                _OnlineVer = value;
                // A new zero array is made on every assignment, so a shorter version never keeps
                // trailing parts from the previous value.
                Array_OnlineVer = new int[4];
                if (!String.IsNullOrEmpty(value))
                {                    
                    try
                    {
                        // Parts fill the array from index 0, so "10.0.2" gives {10,0,2,0}. A
                        // non-numeric or empty part (as in "1..2") makes Convert.ToInt32 throw,
                        // and a fifth part overruns the four slots.
                        string[] temp = value.Split('.');
                        for (int i = 0; i < temp.Length; i++)
                        {
                            Array_OnlineVer[i] = Convert.ToInt32(temp[i]);
                        }
                    }
                    catch
                    {
                        // Any failure drops the parts already written and leaves {0,0,0,0}, while
                        // _OnlineVer still holds the raw string, so the string and the array no
                        // longer agree.
                        Array_OnlineVer = new int[4];
                    }
                }
            }
        }

        /// <summary>
        /// Filled only by the LocalVer setter; stays all zeros when the local version is empty or
        /// cannot be parsed.
        /// </summary>
        public int[] Array_LocalVer { get; set; }

        private string _LocalVer = "";
        [DataMember(Name = "LocalVer")]
        public string LocalVer
        {
            get { return _LocalVer; }
            set
            {
                _LocalVer = value;
                Array_LocalVer = new int[4];
                // A null or empty local version is read as nothing installed: UpdateStatus becomes
                // CanInstall and the array stays all zeros. A non-empty value leaves UpdateStatus
                // untouched, so whichever of LocalVer and UpdateStatus is assigned last decides
                // the status.
                if (String.IsNullOrEmpty(value))
                {
                    UpdateStatus = Enum_UpdateStatus.CanInstall;
                    return;
                }
                try
                {
                    // Same parsing as OnlineVer: "1.2" gives {1,2,0,0}, and a bad part or more
                    // than four parts resets the array to zeros.
                    string[] temp = value.Split('.');
                    for (int i = 0; i < temp.Length; i++)
                    {
                        Array_LocalVer[i] = Convert.ToInt32(temp[i]);
                    }
                }
                catch
                {
                    Array_LocalVer = new int[4];
                }
            }
        }

        /// <summary>
        /// Filled only by the UpdateMinVer setter and null until it is assigned.
        /// </summary>
        public int[] Array_UpdateMinVer { get; set; }

        private string _UpdateMinVer = "";
        /// <summary>
        /// The key read and written is UpdateMminVer, not the property name, so input must use that
        /// exact spelling.
        /// </summary>
        [DataMember(Name = "UpdateMminVer")]
        public string UpdateMinVer
        {
            get { return _UpdateMinVer; }
            set
            {
                _UpdateMinVer = value;
                Array_UpdateMinVer = new int[4];
                if (!String.IsNullOrEmpty(value))
                {
                    // This setter has no try/catch: the input must have at most four numeric
                    // parts, otherwise Convert.ToInt32 or the array index throws out of the
                    // setter, after the parts before the bad one have already been stored.
                    string[] temp = value.Split('.');
                    for (int i = 0; i < temp.Length; i++)
                    {
                        Array_UpdateMinVer[i] = Convert.ToInt32(temp[i]);
                    }
                }
            }
        }
        [DataMember(Name = "Size")]
        public long Size { get; set; }          //@ JSON

        [DataMember(Name = "Device")]
        public int Device { get; set; }         //@ JSON

        [DataMember(Name = "WebPath")]
        public string WebPath { get; set; }     //@ JSON

        [DataMember(Name = "LocalPath")]
        public string LocalPath { get; set; }

        [DataMember(Name = "Description")]
        public string Description { get; set; }

        [DataMember(Name = "TimeOut")]
        public int TimeOut { get; set; }        //@ JSON

        /// <summary>
        /// IsSupport, Installed, UpdateStatus and Priority have no DataMember, so they are
        /// runtime-only and start as false, 0, None and 0.
        /// </summary>
        public bool IsSupport { get; set; }

        [DataMember(Name = "HardwareId")]
        public string HardwareId { get; set; }

        public int Installed { get; set; }

        [DataMember(Name = "InstallReboot")]
        public int InstallReboot { get; set; }

        [DataMember(Name = "ShowUI")]
        public int ShowUI { get; set; }

        public Enum_UpdateStatus UpdateStatus { get; set; }        
        
        /// <summary>
        /// Null when the data has no Support object; the allow and deny rules themselves are in
        /// SupportContent.
        /// </summary>
        [DataMember(Name = "Support")]
        public SupportContent Support { get; set; }

        public int Priority { get; set; }

        [DataMember(Name = "FileType")]
        public int FileType { get; set; }

        public Define_Package()
        {
        }

    }

    /// <summary>
    /// Property names differ from the keys for the lists (List_AllowLangID is stored under
    /// AllowLangID), so key names, not property names, must match the input.
    /// </summary>
    [DataContract]
    public class CloudSetting        
    {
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
        public  string Cloud_URL { get; set; } 
        [DataMember(Name = "Cloud_ID")]
        public string Cloud_ID { get; set; } 

    }


    /// <summary>
    /// A second form of cloud settings; Define_BaseData holds a list of these next to the single
    /// CloudSetting.
    /// </summary>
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
        /// Not serialized: the data carries ExtendedName and ExtendedData as two separate lists,
        /// and nothing in this class builds the dictionary from them, so it stays null until other
        /// code fills it.
        /// </summary>
        public Dictionary<string, string> Dict_Extended { get; set; }
        /// <summary>
        /// The keys contain a space ("Extended Name", "Extended Data"), so the input must use those
        /// exact spaced keys.
        /// </summary>
        [DataMember(Name = "Extended Name")]//blacklisttype={6} 
        public List<string> ExtendedName { get; set; }
        [DataMember(Name = "Extended Data")]
        public List<string> ExtendedData { get; set; }
    }

    /// <summary>
    /// Uses the same four-slot version parsing as Define_Package, but the class has no
    /// UpdateStatus, so an empty LocalVer only leaves the array at zeros.
    /// </summary>
    [DataContract]
    public class Define_Package_NB
    {

        [DataMember(Name = "Component")]
        public string Component { get; set; }

        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; }
             

        [DataMember(Name = "File")]
        public string File { get; set; }            //@ JSON

        [DataMember(Name = "CRC")]
        public string CRC { get; set; }         //@ JSON

        [DataMember(Name = "Parameter")]
        public string Parameter { get; set; }       //@ JSON

        public int[] Array_OnlineVer { get; set; }

        private string _OnlineVer = "";
        [DataMember(Name = "OnlineVer")]
        public string OnlineVer
        {
            get { return _OnlineVer; }
            set
            {
                _OnlineVer = value;
                Array_OnlineVer = new int[4];
                if (!String.IsNullOrEmpty(value))
                {
                    try
                    {
                        string[] temp = value.Split('.');
                        for (int i = 0; i < temp.Length; i++)
                        {
                            Array_OnlineVer[i] = Convert.ToInt32(temp[i]);
                        }
                    }
                    catch
                    {
                        Array_OnlineVer = new int[4];
                    }
                }
            }
        }

        public int[] Array_LocalVer { get; set; }

        private string _LocalVer = "";
        [DataMember(Name = "LocalVer")]
        public string LocalVer
        {
            get { return _LocalVer; }
            set
            {
                _LocalVer = value;
                Array_LocalVer = new int[4];
                // Unlike Define_Package.LocalVer, an empty value changes no other member; only
                // non-empty values are parsed, and any failure resets the array to zeros.
                if (!String.IsNullOrEmpty(value))
                {
                    try
                    {
                        string[] temp = value.Split('.');
                        for (int i = 0; i < temp.Length; i++)
                        {
                            Array_LocalVer[i] = Convert.ToInt32(temp[i]);
                        }
                    }
                    catch
                    {
                        Array_LocalVer = new int[4];
                    }
                }
            }
        }

        [DataMember(Name = "Size")]
        public long Size { get; set; }          //@ JSON

        [DataMember(Name = "WebPath")]
        public string WebPath { get; set; }     //@ JSON

        [DataMember(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// Starts at -1 on objects created with new; the codes match eInstallStatus in
        /// Struct_Public.cs, so casting to that enum gives the named state.
        /// </summary>
        [DataMember(Name = "InstallStatus")]
        public int InstallStatus { get; set; } = -1;        //add for UI install status 
        // -1: not support.   1: Not installed(Yellow), 2.Installed , 3.Install Incompleted(on writing), 4.Install Updatable

        [DataMember(Name = "InstallReboot")]
        public int InstallReboot { get; set; }

    }

    [DataContract]
    public class Struct_APIStatus
    {
        [DataMember(Name = "Component")]
        public string Component { get; set; }

    }

    /// <summary>
    /// Root of the base configuration: each Define_ member key maps to one list or value, and lists
    /// with no key in the input stay null.
    /// </summary>
    [DataContract]
    public class Define_BaseData
    {
        [DataMember(Name = "Desc")]
        public string Desc { get; set; }

        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { get; set; }

        [DataContract]
        public class PushData
        {
            [DataMember(Name = "PushID")]
            public string PushID { get; set; }

            [DataMember(Name = "PushCRC")]
            public string PushCRC { get; set; }

            [DataMember(Name = "Platform")]
            public List<string> Platform { get; set; }

            [DataMember(Name = "MKT")]
            public List<string> MKT { get; set; }

            [DataMember(Name = "Model")]
            public List<string> Model { get; set; }

            [DataMember(Name = "HWID")]
            public List<string> HWID { get; set; }
            
            [DataMember(Name = "ComboSet")]
            public int ComboSet { get; set; }


            [DataMember(Name = "TargetItem")]
            public string TargetItem { get; set; }

            /// <summary>
            /// Version_Start and Version_End are kept as raw strings; no setter here splits them
            /// into numbers as the package versions are.
            /// </summary>
            [DataMember(Name = "Version_Start")]
            public string Version_Start { get; set; }

            [DataMember(Name = "Version_End")]
            public string Version_End { get; set; }
        }

        [DataMember(Name = "PushData")]
        public List<PushData> List_PushData { get; set; }

        [DataMember(Name = "Define_ID")]
        public List<Define_ID> List_API { get; set; }

        [DataMember(Name = "Define_CloudSetting")]
        public CloudSetting CloudSetting { get; set; }

        [DataMember(Name = "Define_CloudSetting_V2")]
        public List<CloudSetting_V2> List_CloudSetting_V2 {get;set;}


        [DataMember(Name = "Define_Store")]
        public List<Define_Store> List_Store { get; set; }

        [DataMember(Name = "Define_LU_Type")]
        public List<Define_LU_Type> List_LU_Type { get; set; }

        [DataMember(Name = "Define_DoctorLib")]
        public int DoctorLib { get; set; }

        [DataMember(Name = "Define_ParseCrashData")]
        public int ParseCrashData { get; set; }
        [DataMember(Name = "Define_PushCast_Norton")]
        public int PushCast_Norton { get; set; }

        [DataMember(Name = "Define_Device_RWData")]
        public string Define_Device_RWData { get; set; }

        /// <summary>
        /// Its shape comes from CS_CommonAPI, so a change there changes what this member reads and
        /// writes.
        /// </summary>
        [DataMember(Name = "Define_CoolingWizard")]
        public CS_CommonAPI.CoolingWizard_Define Define_CoolingWizard { get; set; }

    }

    [DataContract]
    public class  Define_PackageData
    {
        [DataContract]
        public class Define_AutoRemove
        {
            /// <summary>
            /// The keys are MajorVer and MinorVer, while the properties are named OS_MajorVersion
            /// and OS_MinorVersion.
            /// </summary>
            [DataMember(Name = "MajorVer")]
            public int OS_MajorVersion { get; set; }

            [DataMember(Name = "MinorVer")]
            public int OS_MinorVersion { get; set; }

            [DataMember(Name = "OS_Version")]
            public int OS_Version { get; set; }

            [DataMember(Name = "ModuleName")]
            public string ModuleName { get; set; }
        }

        /// <summary>
        /// Only UpdateDat has an explicit Order; AutoRemove has none, so its position when
        /// serialized follows the serializer's rule for unordered members.
        /// </summary>
        [DataMember(Name = "UpdateDat", Order = 1)]
        public List<Define_UpdateDat> List_UpdateDat { get; set; }
        
        [DataMember(Name = "AutoRemove")]
        public List<Define_AutoRemove> List_AutoRemove { get; set; }
    }

}
