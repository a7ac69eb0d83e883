/*
 * Serializable record of three integer properties whose wire names are fixed by their DataMember
 * attributes; all default to 0.
 */
using System.Runtime.Serialization;

namespace UC_Dynamic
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
