// Stand-in for the host SDK's SupportContent: the rules a package's support is judged by (maker,
// platform, models, languages, device IDs, OS). JSON names as the terminal server's copy (017)
// writes them. Lists missing from the data stay null; DeviceID[i] holds the IDs of DeviceType[i].
using System.Runtime.Serialization;

namespace CS_CommonAPI
{
    [DataContract]
    public class SupportContent
    {
        [DataMember(Name = "OnlyIntel")]
        public uint OnlyIntel { get; set; } = 0;
        [DataMember(Name = "DenyNB")]
        public uint DenyNB { get; set; } = 0;
        [DataMember(Name = "Platform")]
        public string Platform { get; set; } = "";
        [DataMember(Name = "Allow")]
        public string[] Allow { get; set; }
        [DataMember(Name = "Deny")]
        public string[] Deny { get; set; }
        [DataMember(Name = "AllowLangID")]
        public uint[] AllowLangID { get; set; }
        [DataMember(Name = "DenyLangID")]
        public uint[] DenyLangID { get; set; }
        [DataMember(Name = "DeviceType")]
        public string[] DeviceType { get; set; }
        [DataMember(Name = "DeviceID")]
        public string[][] DeviceID { get; set; }
        [DataMember(Name = "DenyDeviceType")]
        public string[] DenyDeviceType { get; set; }
        [DataMember(Name = "DenyDeviceID")]
        public string[][] DenyDeviceID { get; set; }
        [DataMember(Name = "AllowMIA")]
        public string[] AllowMIA { get; set; }
        [DataMember(Name = "DenyMIA")]
        public string[] DenyMIA { get; set; }
        /// <summary>OS version ("major.minor.build") from which the central server removes the package.</summary>
        [DataMember(Name = "EndOSVersion")]
        public string EndOSVersion { get; set; }
    }
}
