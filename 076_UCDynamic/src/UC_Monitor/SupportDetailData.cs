/*
 * Holds two support values and a fan count as plain ints with no defaults set, so a new instance
 * has all three at 0.
 */
using System.Runtime.Serialization;

namespace UC_Monitor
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
