// Stand-in for the host SDK's PackageDetailV1: one package of the package data (a component, its
// builds, support rules and install state). JSON names as the terminal server's copy (017) writes
// them; the utility plug-in (014) fills the run-time members and hands the package to the
// terminal server as JSON, so those are data members too.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CS_CommonAPI
{
    [DataContract]
    public class PackageDetailV1
    {
        /// <summary>A module this package installs with it, from MinVer on; the Target* members
        /// are the build the utility picked for it.</summary>
        [DataContract]
        public class DependentModule
        {
            [DataMember(Name = "Component")]
            public string Component { get; set; }
            [DataMember(Name = "MinVer")]
            public string MinVer { get; set; }
            [DataMember(Name = "TargetURL")]
            public string TargetURL { get; set; }
            [DataMember(Name = "TargetFile")]
            public string TargetFile { get; set; }
            [DataMember(Name = "TargetCRC")]
            public string TargetCRC { get; set; }
        }

        [DataMember(Name = "InstallStatus")]
        public Enum_InstallStatus InstallStatus = Enum_InstallStatus.None;

        [DataMember(Name = "Modify")]
        public string Modify { get; set; } = "";
        [DataMember(Name = "Component")]
        public string Component { get; set; }
        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; } = "";
        [DataMember(Name = "TypeID")]
        public Enum_DefineTypeID TypeID { get; set; }

        [DataMember(Name = "AppType")]
        public Enum_AppType AppType { get; set; }
        [DataMember(Name = "StoreAppName")]
        public string StoreAppName { get; set; } = "";
        [DataMember(Name = "Parameter")]
        public string Parameter { get; set; } = "";
        [DataMember(Name = "WebPath")]
        public string WebPath { get; set; } = "";
        [DataMember(Name = "Description")]
        public string Description { get; set; } = "";

        [DataMember(Name = "InstallReboot")]
        public int InstallReboot { get; set; } = 0;
        [DataMember(Name = "InstructionURL")]
        public string InstructionURL { get; set; } = "";
        [DataMember(Name = "InstructionURL_2")]
        public string InstructionURL_2 { get; set; } = "";
        [DataMember(Name = "InstallTime")]
        public double InstallTime { get; set; } = 1;
        [DataMember(Name = "UninstallTime")]
        public double UninstallTime { get; set; } = 0;
        [DataMember(Name = "HiddenSet")]
        public int HiddenSet { get; set; }
        [DataMember(Name = "HiddenUninstall")]
        public int HiddenUninstall { get; set; }
        [DataMember(Name = "ShowMode")]
        public int ShowMode { get; set; }

        [DataMember(Name = "Dependent")]
        public List<PackageDependentV1> Dependent { get; set; }
        /// <summary>Index into Dependent of the build in use; -1 for none.</summary>
        [DataMember(Name = "DependentIndex")]
        public int DependentIndex { get; set; } = 0;
        [DataMember(Name = "ArrDependentModule")]
        public List<DependentModule> ArrDependentModule { get; set; }
        /// <summary>The packages that install this one as their module.</summary>
        [DataMember(Name = "ArrMainModule")]
        public List<string> ArrMainModule { get; set; }

        [DataMember(Name = "Support")]
        public SupportContent Support { get; set; }

        /// <summary>LocalVer parsed as PackageDependentV1 parses its versions; null until LocalVer is set.</summary>
        public int[] _LocalVer_Arr { get; set; }

        [DataMember(Name = "LocalVer")]
        public string LocalVer
        {
            get
            {
                return _LocalVer;
            }
            set
            {
                _LocalVer = value;
                _LocalVer_Arr = PackageDependentV1.ToIntVer(value);
            }
        }
        private string _LocalVer = "";

        [DataMember(Name = "IsSupport")]
        public bool IsSupport { get; set; }
        [DataMember(Name = "ProcessURL")]
        public string ProcessURL { get; set; }
        [DataMember(Name = "ProgressStatus")]
        public Enum_ProgressStatus ProgressStatus { get; set; } = Enum_ProgressStatus.None;
        [DataMember(Name = "ProgressRate")]
        public int ProgressRate { get; set; } = 0;
        [DataMember(Name = "ProcessTime")]
        public double ProcessTime { get; set; } = 0;
    }
}
