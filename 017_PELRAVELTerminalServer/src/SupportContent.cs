using System.Runtime.Serialization;

// Also built in the host SDK's stand-in (stubs/CS_CommonAPI, which defines CS_COMMONAPI), in its namespace.
#if CS_COMMONAPI
namespace CS_CommonAPI
#else
namespace PELRAVEL.TerminalServer
#endif
{
    /// <summary>
    /// Deserialized from the package list; unset members stay at their defaults, so the arrays
    /// marked null stay null when the list omits them.
    /// </summary>
    [DataContract]
    public partial class SupportContent
    {
        /// <summary>
        /// Kept as uint rather than bool, so the serialized form is a number, not true or false.
        /// </summary>
        [DataMember(Name = "OnlyIntel")]
        public uint OnlyIntel { get; set; } = 0;

        [DataMember(Name = "DenyNB")]
        public uint DenyNB { get; set; } = 0;

        [DataMember(Name = "Platform")]
        public string Platform { get; set; } = "";

        [DataMember(Name = "Allow")]
        public string[] Allow { get; set; } = null;

        [DataMember(Name = "Deny")]
        public string[] Deny { get; set; } = null;

        [DataMember(Name = "AllowLangID")]
        public uint[] AllowLangID { get; set; } = null;

        [DataMember(Name = "DenyLangID")]
        public uint[] DenyLangID { get; set; } = null;

        [DataMember(Name = "DeviceType")]
        public string[] DeviceType { get; set; }

        /// <summary>
        /// Jagged: one inner array per entry, so readers need to check both the outer and inner
        /// arrays for null.
        /// </summary>
        [DataMember(Name = "DeviceID")]
        public string[][] DeviceID { get; set; }

        [DataMember(Name = "DenyDeviceType")]
        public string[] DenyDeviceType { get; set; }

        [DataMember(Name = "DenyDeviceID")]
        public string[][] DenyDeviceID { get; set; }

        [DataMember(Name = "AllowMIA")]
        public string[] AllowMIA { get; set; } = null;

        [DataMember(Name = "DenyMIA")]
        public string[] DenyMIA { get; set; } = null;
    }
}
