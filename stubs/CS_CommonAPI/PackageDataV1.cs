// Stand-in for the host SDK's PackageDataV1: the package definition list (PackageDataV2.dat, JSON)
// that the central server loads into Struct_PlatformInfo.PackageData and the plug-ins read. Its
// members are the terminal server's (017's PackageDataV1.cs, linked into this project); this file
// adds those the central server and the utility plug-in also read.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CS_CommonAPI
{
    public partial class PackageDataV1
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

        [DataMember(Name = "InstructionURL_2")]
        public string InstructionURL_2 { get; set; } = "";
        /// <summary>Data files to keep in step with the web copy (PackageDataV2.dat's "UpdateDat").</summary>
        [DataMember(Name = "UpdateDat")]
        public List<Define_UpdateDat> List_UpdateDat { get; set; }
        [DataMember(Name = "ArrDependZip")]
        public List<DependZip> ArrDependZip { get; set; }
    }
}
