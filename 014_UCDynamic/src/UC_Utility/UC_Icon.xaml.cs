/*
 * Declares DataContract types for the JSON settings and history records. Each DataMember name sets
 * the JSON key, so for example _SortMode is stored under "SortMode". DisplayName and IsInstalled
 * in HistoryData have no DataMember attribute, so data contract serialization skips them and they
 * hold only runtime values.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace UC_Utility
{
    /// <summary>
    /// Setting
    /// </summary>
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
        /// <summary>
        /// Stored under the JSON key "_ticks", the same as the property name, while Date is a
        /// separate string field.
        /// </summary>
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
