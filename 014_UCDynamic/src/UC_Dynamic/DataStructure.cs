/*
 * Data contracts for stored history settings and history records. Each DataMember Name fixes the
 * serialized key, so changing one stops older stored data from mapping onto that property.
 * DisplayName and IsInstalled have no DataMember, so data-contract serialization leaves them out.
 */
using System.Runtime.Serialization;

namespace UC_Dynamic
{
    [DataContract(Name = "Struct_HistorySettings")]
    public class Struct_HistorySettings
    {
        [DataMember(Name = "CenterSDK_AutoUpdate")]
        public bool CenterSDK_AutoUpdate { get; set; }
        [DataMember(Name = "FeatureSets_Update")]
        public int FeatureSets_Update { get; set; }
        [DataMember(Name = "SortMode")]
        public int _SortMode { get; set; }
        [DataMember(Name = "OrderByDESC")]
        public int _OrderByDESC { get; set; }
    }

    [DataContract(Name = "HistoryData")]
    public class HistoryData
    {
        [DataMember(Name = "_ticks")]
        public long _ticks { get; set; }
        [DataMember(Name = "Date")]
        public string Date { get; set; }
        [DataMember(Name = "Component")]
        public string Component { get; set; }
        [DataMember(Name = "Version")]
        public string Version { get; set; }

        public string DisplayName { get; set; }
        public bool IsInstalled { get; set; }
    }
}
