/*
 * Declares the data contracts that carry definition and package data through DataContract
 * serialization. Define_BaseData is the root object. It holds description text, an update date
 * kept as plain text, lists of Define_ID, store, type and push entries, a cloud setting, several
 * integer settings and a cooling wizard definition. Define_PackageData separately groups update
 * and package lists. Each serialized member has an explicit wire name and Order, so renaming a C#
 * property leaves the format unchanged, but editing a Name attribute stops existing data from
 * mapping onto that member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Support
{
    [DataContract]
    public class Define_BaseData
    {
        [DataMember(Name = "Desc", Order = 1)]
        public string Desc
        {
            get;
            set;
        }
        [DataMember(Name = "UpdateDate", Order = 2)]
        public string UpdateDate
        {
            get;
            set;
        }

        /// <summary>
        /// The wire name "Define_ID" differs from the property name List_API, and other members
        /// here also use a "Define_" prefix. Anything producing this data must use the attribute
        /// names.
        /// </summary>
        [DataMember(Name = "Define_ID", Order = 3)]
        public List<Define_ID> List_API
        {
            get;
            set;
        }

        [DataMember(Name = "Define_CloudSetting", Order = 4)]
        public CloudSetting CloudSetting
        {
            get;
            set;
        }

        [DataMember(Name = "Define_Store", Order = 5)]
        public List<Define_Store> List_Store
        {
            get;
            set;
        }

        [DataMember(Name = "Define_LU_Type", Order = 6)]
        public List<Define_LU_Type> List_LU_Type
        {
            get;
            set;
        }

        // The members below are the newer definition data that the central server (030) reads.
        [DataContract]
        public class PushData
        {
            /// <summary>
            /// No PushData member sets Order, so the serializer writes them alphabetically by Name
            /// rather than in declaration order.
            /// </summary>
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
            /// Version_Start and Version_End are plain strings, so nothing here parses or compares
            /// them as versions.
            /// </summary>
            [DataMember(Name = "Version_Start")]
            public string Version_Start { get; set; }
            [DataMember(Name = "Version_End")]
            public string Version_End { get; set; }
        }

        [DataMember(Name = "PushData", Order = 7)]
        public List<PushData> List_PushData
        {
            get;
            set;
        }

        /// <summary>
        /// This and the two following int settings read as 0 when their names are missing from the
        /// data, because deserialization leaves unset fields at their default.
        /// </summary>
        [DataMember(Name = "Define_DoctorLib", Order = 8)]
        public int DoctorLib
        {
            get;
            set;
        }

        [DataMember(Name = "Define_ParseCrashData", Order = 9)]
        public int ParseCrashData
        {
            get;
            set;
        }

        [DataMember(Name = "Define_PushCast_Norton", Order = 10)]
        public int PushCast_Norton
        {
            get;
            set;
        }

        [DataMember(Name = "Define_Device_RWData", Order = 11)]
        public string Define_Device_RWData
        {
            get;
            set;
        }

        [DataMember(Name = "Define_CoolingWizard", Order = 12)]
        public CS_CommonAPI.CoolingWizard_Define Define_CoolingWizard
        {
            get;
            set;
        }
    }

    [DataContract]
    public class Define_PackageData
    {
        /// <summary>
        /// The wire name is "UpdateDat", without a trailing "e", and stored data must use that
        /// exact spelling.
        /// </summary>
        [DataMember(Name = "UpdateDat", Order = 1)]
        public List<Define_UpdateDat> List_UpdateDat
        {
            get;
            set;
        }

        [DataMember(Name = "Package", Order = 2)]
        public List<Define_Package> List_Package
        {
            get;
            set;
        }
    }

    [DataContract]
    public class Define_ID
    {
        [DataMember(Name = "Name", Order = 1)]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "DisplayStr", Order = 2)]
        public string[] DisplayStr
        {
            get;
            set;
        }

        [DataMember(Name = "TypeID", Order = 3)]
        public Enum_DefineTypeID[] TypeID
        {
            get;
            set;
        }

        [DataMember(Name = "WebPath", Order = 4)]
        public string WebPath
        { get; set; }

        [DataMember(Name = "ID", Order = 5)]
        public List<int> ID
        { get; set; }

        [DataMember(Name = "Priority", Order = 6)]
        public int Priority
        {
            get;
            set;
        }

        [DataMember(Name = "Description", Order = 7)]
        public string[] Description
        {
            get;
            set;
        }

        [DataMember(Name = "Permission", Order = 8)]
        public int Permission
        {
            get;
            set;
        }

        /// <summary>
        /// IsDefined has no DataMember attribute, so this DataContract class never writes or reads
        /// it. After deserialization it is false until code sets it.
        /// </summary>
        public bool IsDefined
        {
            get;
            set;
        }
    }
}
