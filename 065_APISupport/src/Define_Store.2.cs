using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Support
{
    /// <summary>
    /// Order fixes the element sequence in the serialized form, so reordering these values changes
    /// the output.
    /// </summary>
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
        /// The wire name is "Define_ID", not the property name, so the property can be renamed
        /// freely, but changing Name breaks existing serialized data.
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
    }

    [DataContract]
    public class Define_PackageData
    {
        /// <summary>
        /// The wire name "UpdateDat" must stay exactly as written to match stored data.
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

        /// <summary>
        /// A missing element leaves this list null after deserialization, so readers must check for
        /// null.
        /// </summary>
        [DataMember(Name = "ID", Order = 5)]
        public List<int> ID
        { get; set; }

        [DataMember(Name = "Priority", Order = 6)]
        public int Priority
        {
            get;
            set;
        }

        /// <summary>
        /// Carries no DataMember, so the contract serializer neither writes nor reads it, and it
        /// comes back false after deserialization.
        /// </summary>
        public bool IsDefined
        {
            get;
            set;
        }
    }
}
