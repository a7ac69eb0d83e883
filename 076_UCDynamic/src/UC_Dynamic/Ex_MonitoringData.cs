/*
 * Extra serialized readings whose Clear, called by the constructor, gives KB_Led 0 and FanCount 2;
 * deserialization skips both, so missing members come out 0.
 */
using System.Runtime.Serialization;
using CS_CommonAPI;

namespace UC_Dynamic
{
    [DataContract(Name = "Ex_MonitoringData")]
    public class Ex_MonitoringData
    {
        [DataMember(Name = "KB_Led")]
        public int KB_Led { get; set; }
        [DataMember(Name = "FanCount")]
        public int FanCount { get; set; }
        public Ex_MonitoringData()
        {
            Clear();
        }
        public void Clear()
        {
            KB_Led = 0;
            FanCount = 2;
        }
    }
}
