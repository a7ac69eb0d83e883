/*
 * Wraps a list of monitoring records in a data contract, so a whole series serializes under the
 * single key Define_MonitoringData.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace UC_User_Scenario
{
    [DataContract(Name = "Define_MonitoringDataList")]
    public class Define_MonitoringDataList
    {
        [DataMember(Name = "Define_MonitoringData")]
        public List<Define_MonitoringData> List_Define_MonitoringData { get; set; }
    }
}
