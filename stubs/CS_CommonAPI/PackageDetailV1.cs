// Stand-in for the host SDK's PackageDetailV1: one package of the package data (a component, its
// builds, support rules and install state). Its members are the terminal server's (017's
// PackageDetailV1.cs, linked into this project); this file adds those the utility plug-in (014)
// also reads, and the lowest version (MinVer) of a module a package installs with it (017's
// PackageDependentModuleV1, linked too).
using System.Runtime.Serialization;

namespace CS_CommonAPI
{
    public partial class PackageDetailV1
    {
        [DataMember(Name = "TypeID")]
        public Enum_DefineTypeID TypeID { get; set; }
        [DataMember(Name = "InstructionURL_2")]
        public string InstructionURL_2 { get; set; } = "";
        [DataMember(Name = "HiddenSet")]
        public int HiddenSet { get; set; }
        [DataMember(Name = "HiddenUninstall")]
        public int HiddenUninstall { get; set; }
        [DataMember(Name = "ShowMode")]
        public int ShowMode { get; set; }
    }

    public partial class PackageDependentModuleV1
    {
        [DataMember(Name = "MinVer")]
        public string MinVer { get; set; }
    }
}
