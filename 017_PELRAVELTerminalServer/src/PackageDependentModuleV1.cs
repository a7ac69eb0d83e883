using System.Runtime.Serialization;

// Also built in the host SDK's stand-in (stubs/CS_CommonAPI, which defines CS_COMMONAPI), in its namespace.
#if CS_COMMONAPI
namespace CS_CommonAPI
#else
namespace PELRAVEL.TerminalServer
#endif
{
    /// <summary>
    /// One module that a package of type EnableWithDependent or Disable installs or removes with it:
    /// the UI fills in where to fetch its setup file and the file's SHA-256, the download marks it done.
    /// </summary>
    [DataContract]
    public partial class PackageDependentModuleV1
    {
        [DataMember(Name = "Component")]
        public string Component { get; set; } = "";
        [DataMember(Name = "TargetURL")]
        public string TargetURL { get; set; } = "";
        [DataMember(Name = "TargetFile")]
        public string TargetFile { get; set; } = "";
        [DataMember(Name = "TargetCRC")]
        public string TargetCRC { get; set; } = "";
        [DataMember(Name = "IsDownloaded")]
        public bool IsDownloaded { get; set; } = false;
    }
}
