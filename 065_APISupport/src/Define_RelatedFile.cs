/*
 * Two data contracts listed in Define_OnlineData. Define_UpdateDat describes a file by name, CRC,
 * local path and web path. Define_UninstallApp names a component with a file, a parameter string
 * and an integer iType.
 */
using System.Runtime.Serialization;
namespace API_Support
{
    [DataContract]
    public class Define_UpdateDat
    {
        [DataMember(Name = "File")]
        public string File { get; set; }
        [DataMember(Name = "CRC")]
        public string CRC { get; set; }
        [DataMember(Name = "LocalPath")]
        public string LocalPath { get; set; }
        [DataMember(Name = "WebPath")]
        public string WebPath { get; set; }
    }
    [DataContract]
    public class Define_UninstallApp
    {
        [DataMember(Name = "Component")]
        public string Component { get; set; }
        [DataMember(Name = "File")]
        public string File { get; set; }
        [DataMember(Name = "Parameter")]
        public string Parameter { get; set; }
        [DataMember(Name = "iType")]
        public int iType { get; set; }
    }
}
