/*
 * Data contracts for pre-install items. Define_PreInstall wraps a list of PreInstall_Data under
 * the JSON member name List_Data, because its DataMember gives no Name. Each item carries web and
 * local paths, a file type, a CRC and a SupportContent rule set. IsSupport is not serialized and
 * is left for code to set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Support
{
    [DataContract]
    public class PreInstall_Data
    {
        [DataMember(Name = "Name")]
        public string Name { get; set; }
        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; }
        [DataMember(Name = "Description")]
        public string Description { get; set; }
        [DataMember(Name = "Parameter")]
        public string Parameter { get; set; }
        [DataMember(Name = "WebPath")]
        public string WebPath { get; set; }
        [DataMember(Name = "LocalPath")]
        public string LocalPath { get; set; }
        [DataMember(Name = "FileType")]
        public int FileType { get; set; }
        [DataMember(Name = "CRC")]
        public string CRC { get; set; }
        [DataMember(Name = "Support")]
        public SupportContent Support { get; set; }
        public bool IsSupport { get; set; }
    }
    [DataContract]
    public class Define_PreInstall
    {
        [DataMember]
        public List<PreInstall_Data> List_Data { get; set; }
    }
}
