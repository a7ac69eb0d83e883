/*
 * Wraps a list of snapshots so it serializes under the member name Define_MonitoringData; the list
 * stays null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using CS_CommonAPI;

namespace UC_Dynamic
{
    [DataContract(Name = "Define_MonitoringDataList")]
    public  class Define_MonitoringDataList
    {
        [DataMember(Name = "Define_MonitoringData")]
        public List<Define_MonitoringData> List_Define_MonitoringData { get; set; }
    }
}
