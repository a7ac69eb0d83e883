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
    public partial class PackageDataV1
    {
        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { get; set; } = "";
        [DataMember(Name = "Mode")]
        public string Mode { get; set; } = "";
        [DataMember(Name = "InstructionURL")]
        public string InstructionURL { get; set; } = "";
        /// <summary>
        /// Has no initializer, so it is null when the payload lacks the member.
        /// </summary>
        [DataMember(Name = "DefinePackage")]
        public List<PackageDetailV1> DefinePackage { get; set; }

        /// <summary>
        /// Not a DataMember, so it never comes from or goes to the serialized data and resets to
        /// false on load.
        /// </summary>
        public bool NetworkConnected { get; set; } = false;
    }
}
