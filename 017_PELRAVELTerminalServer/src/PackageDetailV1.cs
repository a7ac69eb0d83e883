using System.Collections.Generic;
using System.Runtime.Serialization;

// Also built in the host SDK's stand-in (stubs/CS_CommonAPI, which defines CS_COMMONAPI), in its namespace.
#if CS_COMMONAPI
namespace CS_CommonAPI
#else
namespace PELRAVEL.TerminalServer
#endif
{
    [DataContract]
    public partial class PackageDetailV1
    {
        /// <summary>
        /// A public field rather than a property, but DataContract still serializes it under this
        /// name.
        /// </summary>
        [DataMember(Name = "InstallStatus")]
        public Enum_InstallStatus InstallStatus = Enum_InstallStatus.None;

        [DataMember(Name = "Modify")]
        public string Modify { get; set; } = "";
        [DataMember(Name = "Component")]
        public string Component { get; set; }
        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; } = "";

        [DataMember(Name = "AppType")]
        public Enum_AppType AppType { get; set; } = Enum_AppType.None;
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
        /// <summary>
        /// Defaults to 1 while UninstallTime defaults to 0, so a package with no InstallTime still
        /// gets a nonzero install time.
        /// </summary>
        [DataMember(Name = "InstallTime")]
        public double InstallTime { get; set; } = 1;
        [DataMember(Name = "UninstallTime")]
        public double UninstallTime { get; set; } = 0;
        [DataMember(Name = "Dependent")]
        public List<PackageDependentV1> Dependent { get; set; }
        /// <summary>
        /// Presumably an index into Dependent; nothing here checks it against the list length, so
        /// an empty or null list needs care.
        /// </summary>
        [DataMember(Name = "DependentIndex")]
        public int DependentIndex { get; set; } = 0;
        [DataMember(Name = "ArrDependentModule")]
        public List<PackageDependentModuleV1> ArrDependentModule { get; set; }
        [DataMember(Name = "ArrMainModule")]
        public List<string> ArrMainModule { get; set; }

        [DataMember(Name = "Support")]
        public SupportContent Support { get; set; }

        public int[] _LocalVer_Arr {get; set;}

        /// <summary>
        /// Same pattern as the version strings in PackageDependentV1: the setter keeps
        /// _LocalVer_Arr in sync, and that array is never serialized.
        /// </summary>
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
                _LocalVer_Arr = _LocalVer.ToIntVer();
            }
        }
        private string _LocalVer = "";

        [DataMember(Name = "IsSupport")]
        public bool IsSupport { get; set; }
        [DataMember(Name = "ProcessURL")]
        public string ProcessURL { get; set; }
        /// <summary>
        /// Runtime progress is serialized with the package definition, so a saved list also carries
        /// the last status and rate.
        /// </summary>
        [DataMember(Name = "ProgressStatus")]
        public Enum_ProgressStatus ProgressStatus { get; set; } = Enum_ProgressStatus.None;
        [DataMember(Name = "ProgressRate")]
        public int ProgressRate { get; set; } = 0;
        [DataMember(Name = "ProcessTime")]
        public double ProcessTime { get; set; } = 0; //Package process time
    }
}
