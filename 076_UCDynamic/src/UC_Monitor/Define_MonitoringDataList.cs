/*
 * Wraps a list of monitoring snapshots so a batch serializes as one object, under the member name
 * Define_MonitoringData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UC_Monitor
{
    [DataContract(Name = "Define_MonitoringDataList")]
    public class Define_MonitoringDataList
    {
        [DataMember(Name = "Define_MonitoringData")]
        public List<Define_MonitoringData> List_Define_MonitoringData { get; set; }
    }
}
