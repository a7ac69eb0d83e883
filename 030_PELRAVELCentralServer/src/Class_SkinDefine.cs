using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PELRAVEL.CentralServer
{
    /// <summary>
    /// The skin definitions read from Data\SkinDefineV1.dat (EX_SkinEngine): which devices each
    /// skin belongs to, how graphics-card rules map to skins, and each skin's image packages.
    /// </summary>
    [DataContract]
    public class Class_SkinDefine
    {
        [DataContract]
        public class Class_DefineItem
        {
            [DataMember]
            public int SkinID { get; set; }
            [DataMember]
            public int ByGearParse { get; set; }
            [DataMember]
            public int Timeout { get; set; }
            [DataMember]
            public List<string> ArrMKT { get; set; }
            [DataMember]
            public List<string> ArrGraphics { get; set; }
            [DataMember]
            public List<string> ArrID_Case { get; set; }
            [DataMember]
            public List<string> ArrID_CoolingFan { get; set; }
            [DataMember]
            public List<string> ArrID_Controller { get; set; }
            [DataMember]
            public List<string> ArrID_Monitor { get; set; }
            [DataMember]
            public List<string> ArrID_Keyboard { get; set; }
            [DataMember]
            public List<string> ArrID_Mouse { get; set; }
            [DataMember]
            public List<string> ArrID_Headphone { get; set; }
        }

        [DataContract]
        public class Class_RuleMap
        {
            [DataMember]
            public int iID_Rule { get; set; }
            [DataMember]
            public int iID_Skin { get; set; }
        }

        [DataContract]
        public class Class_PackageData
        {
            [DataMember]
            public string PackageID { get; set; }
            [DataMember]
            public string PackageCRC { get; set; }
            [DataMember]
            public List<string> ArrFileName { get; set; }
            [DataMember]
            public List<string> ArrFileCRC { get; set; }
        }

        [DataContract]
        public class Class_DefineSkinImage
        {
            [DataMember]
            public int SkinID { get; set; }
            [DataMember]
            public List<Class_PackageData> ArrPackageData { get; set; }
        }

        /// <summary>The "DefineItem" array; EX_SkinEngine reads each item's "AllowLangID" from it too.</summary>
        [DataMember(Name = "DefineItem")]
        public List<Class_DefineItem> ArrItem { get; set; }
        [DataMember]
        public List<Class_RuleMap> ArrRuleMap { get; set; }
        [DataMember]
        public List<Class_DefineSkinImage> ArrSkinImage { get; set; }
    }
}
