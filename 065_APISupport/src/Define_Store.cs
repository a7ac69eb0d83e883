/*
 * One store entry from the Define_Store list in Define_OnlineData; DataResponse returns
 * C_Microsoft_APP's list of these as JSON, and DeviceID holds a list of id strings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Support
{
    [DataContract]
    public class Define_Store
    {
        [DataMember(Name = "iType")]
        public int iType { get; set; }
        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; }
        [DataMember(Name = "Url")]
        public string Url { get; set; }
        [DataMember(Name = "Description")]
        public string Description { get; set; }
        [DataMember(Name = "DeviceID")]
        public List<string> DeviceID { get; set; }
    }
}
