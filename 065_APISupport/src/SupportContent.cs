/*
 * Support rules attached to a package or pre-install item through its Support member. They hold
 * allow and deny lists for language ids, device types, device ids and MIA values, a Platform
 * string, an Allow and a Deny list, and OnlyIntel and DenyNB as integers. DeviceID and
 * DenyDeviceID are jagged arrays, so each entry is itself an array of id strings.
 */
using System.Runtime.Serialization;

namespace API_Support
{
    [DataContract]
    public class SupportContent
    {
        [DataMember(Name = "OnlyIntel")]
        public int OnlyIntel { get; set; }
        [DataMember(Name = "DenyNB")]
        public uint DenyNB { get; set; }
        [DataMember(Name = "Platform")]
        public string Platform { get; set; }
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
    }
}
