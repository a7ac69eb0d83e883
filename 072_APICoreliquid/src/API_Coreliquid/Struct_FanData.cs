/*
 * Serializable fan data for one device display and profile: mode and all-sync arrays plus a jagged
 * byte array of fan data, tagged Mode, Allsync and FanData rather than with the Arr property
 * names.
 */
using System.Runtime.Serialization;

namespace API_Coreliquid
{
    public class Struct_FanData
    {
        [DataMember(Name = "DeviceDisplay")]
        public string DeviceDisplay { get; set; }

        [DataMember(Name = "ProfileIndex")]
        public int ProfileIndex { get; set; }

        [DataMember(Name = "Mode")]
        public int[] ArrMode { get; set; }

        [DataMember(Name = "Allsync")]
        public int[] ArrAllsync { get; set; }

        [DataMember(Name = "FanData")]
        public byte[][] ArrFanData { get; set; }
    }
}
