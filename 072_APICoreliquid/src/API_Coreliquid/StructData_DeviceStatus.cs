/*
 * Serializable record of one device's status: hardware IDs, type, model index, display name and
 * connection state. Each property is tagged with a DataMember name equal to its own name.
 */
using System.Runtime.Serialization;

namespace API_Coreliquid
{
    public class StructData_DeviceStatus
    {
        [DataMember(Name = "HWID")]
        public string HWID { get; set; }

        [DataMember(Name = "HWID_LED")]
        public string HWID_LED { get; set; }

        [DataMember(Name = "HWType")]
        public int HWType { get; set; }

        [DataMember(Name = "ModelIndex")]
        public int ModelIndex { get; set; }

        [DataMember(Name = "DeviceDisplay")]
        public string DeviceDisplay { get; set; }

        [DataMember(Name = "ConnectStatus")]
        public int ConnectStatus { get; set; }
    }
}
