using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PELRAVEL.TerminalServer
{
    [DataContract]
    public class PackageDataV1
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
