// Stand-in for the host SDK's PackageDataV1: the package definition list (PackageDataV2.dat, JSON)
// that the central server loads into Struct_PlatformInfo.PackageData and the plug-ins read.
// JSON names as the terminal server's copy of this class (017) writes them.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CS_CommonAPI
{
    [DataContract]
    public class PackageDataV1
    {
        /// <summary>A zip of files the central server unpacks under LocalPath once per VerifyDate,
        /// on the platforms ArrPlatformName names (null: all).</summary>
        [DataContract]
        public class DependZip
        {
            [DataMember(Name = "ZipName")]
            public string ZipName { get; set; }
            [DataMember(Name = "VerifyDate")]
            public long VerifyDate { get; set; }
            [DataMember(Name = "LocalPath")]
            public string LocalPath { get; set; }
            [DataMember(Name = "WebPath")]
            public string WebPath { get; set; }
            [DataMember(Name = "CRC")]
            public string CRC { get; set; }
            [DataMember(Name = "ArrPlatformName")]
            public List<string> ArrPlatformName { get; set; }
        }

        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { get; set; } = "";
        [DataMember(Name = "Mode")]
        public string Mode { get; set; } = "";
        [DataMember(Name = "InstructionURL")]
        public string InstructionURL { get; set; } = "";
        [DataMember(Name = "InstructionURL_2")]
        public string InstructionURL_2 { get; set; } = "";
        /// <summary>Null when the data has no package list.</summary>
        [DataMember(Name = "DefinePackage")]
        public List<PackageDetailV1> DefinePackage { get; set; }
        /// <summary>Data files to keep in step with the web copy (PackageDataV2.dat's "UpdateDat").</summary>
        [DataMember(Name = "UpdateDat")]
        public List<Define_UpdateDat> List_UpdateDat { get; set; }
        [DataMember(Name = "ArrDependZip")]
        public List<DependZip> ArrDependZip { get; set; }

        /// <summary>Set at run time, not part of the data.</summary>
        public bool NetworkConnected { get; set; } = false;
    }
}
