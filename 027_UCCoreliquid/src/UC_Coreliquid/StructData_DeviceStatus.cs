/*
 * Holds one device's status record, where each DataMember name matches its own property name, so
 * serialized keys and property names read the same.
 */
using System.Runtime.Serialization;

namespace UC_Coreliquid
{
    public class StructData_DeviceStatus
    {
        [DataMember(Name = "HWID")]         public string HWID { get; set; }

        [DataMember(Name = "HWID_LED")]     public string HWID_LED { get; set; }

        [DataMember(Name = "HWType")]       public int HWType { get; set; }

        [DataMember(Name = "ModelIndex")]   public int ModelIndex { get; set; }

        [DataMember(Name = "DeviceDisplay")]public string DeviceDisplay { get; set; }

        [DataMember(Name = "ConnectStatus")]public int ConnectStatus { get; set; }
    }
}
