/*
 * Data contract for the cloud settings block that Define_OnlineData carries under
 * Define_CloudSetting. Each property is read from the JSON name in its DataMember attribute, so
 * renaming a property keeps the format, but changing a Name changes which JSON member is read.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Support
{
    [DataContract]
    public class CloudSetting
    {
        [DataMember(Name = "AllowLangID")]
        public List<uint> List_AllowLangID { get; set; }
        [DataMember(Name = "DenyLangID")]
        public List<uint> List_DenyLangID { get; set; }
        [DataMember(Name = "SyncMode")]
        public int SyncMode { get; set; }
        [DataMember(Name = "SyncCycle")]
        public int SyncCycle { get; set; }
        [DataMember(Name = "FilterFormat1")]
        public List<string> List_FilterFormat1 { get; set; }
        [DataMember(Name = "FilterFormat2")]
        public List<string> List_FilterFormat2 { get; set; }
        [DataMember(Name = "Cloud_URL")]
        public string Cloud_URL { get; set; }
        [DataMember(Name = "Cloud_ID")]
        public string Cloud_ID { get; set; }
    }
}
