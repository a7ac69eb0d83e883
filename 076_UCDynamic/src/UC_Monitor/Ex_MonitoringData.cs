/*
 * Holds two extra values; Clear, which the constructor calls, resets KB_Led to 0 and FanCount to
 * 2.
 */
using System.Runtime.Serialization;

namespace UC_Monitor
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
