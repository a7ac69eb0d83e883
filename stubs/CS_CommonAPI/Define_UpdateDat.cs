// Stand-in for the host SDK's Define_UpdateDat: one data file listed in the package data
// (PackageDataV1.List_UpdateDat) with its SHA-256, its folder under the suite and on the web, and
// its kind (1 = a file under ProgramData\...\Data, else under the suite's folder).
using System.Runtime.Serialization;

namespace CS_CommonAPI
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
        [DataMember(Name = "DataType")]
        public int DataType { get; set; }
    }
}
