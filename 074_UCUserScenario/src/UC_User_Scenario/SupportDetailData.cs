/*
 * Defines a record of three integer support values (GPU support, CPU support and fan count),
 * serialized under the names given in its DataMember attributes.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

namespace UC_User_Scenario
{
    [DataContract(Name = "SupportDetailData")]
    public class SupportDetailData
    {
        [DataMember(Name = "IsSupportGPU")]
        public int IsSupportGPU { get; set; }
        [DataMember(Name = "IsSupportCPU")]
        public int IsSupportCPU { get; set; }
        [DataMember(Name = "FanCount")]
        public int FanCount { get; set; }
    }
}
