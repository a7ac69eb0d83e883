/*
 * Holds a Type string with a DeviceID string array; [DataContract] limits serialization to
 * DataMember-marked properties.
 */
using System;
using System.Runtime.Serialization;

namespace UC_Dynamic
{
    [DataContractAttribute]
    public class C_List_Struct
    {
        [DataMember(Name = "Type")]
        public string Type { get; set; }
        [DataMember(Name = "DeviceID")]
        public string[] DeviceID { get; set; }
    }
}
