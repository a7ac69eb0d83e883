/*
 * Root data contract for the online definition data, listing APIs, update files, uninstall
 * entries, store entries, update types, common and regular packages, and cloud settings. Property
 * names differ from their JSON names: List_API is read from Define_ID and List_Common_SDK from
 * Define_Common. Permission has no DataMember, so under data-contract serialization it is neither
 * read nor written and is left for code to set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Support
{
    [DataContract]
    public class Define_OnlineData
    {
        [DataMember(Name = "Define_ID")]
        public List<Define_ID> List_API { get; set; }
        [DataMember(Name = "Define_UpdateDat")]
        public List<Define_UpdateDat> List_UpdateDat { get; set; }
        [DataMember(Name = "Define_UninstallApp")]
        public List<Define_UninstallApp> List_UninstallApp { get; set; }
        [DataMember(Name = "Define_Store")]
        public List<Define_Store> List_Store { get; set; }
        [DataMember(Name = "Define_LU_Type")]
        public List<Define_LU_Type> List_LU_Type { get; set; }
        [DataMember(Name = "Define_Common")]
        public List<Define_Package> List_Common_SDK { get; set; }
        [DataMember(Name = "Define_Package")]
        public List<Define_Package> List_Package { get; set; }
        public int Permission { get; set; }
        [DataMember(Name = "Define_CloudSetting")]
        public CloudSetting CloudSetting { get; set; }
    }
}
