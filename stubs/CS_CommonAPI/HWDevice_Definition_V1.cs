// Stand-in for the host SDK's HWDevice_Definition_V1: one entry of the device list HWDevice.dat
// (JSON): the USB hardware ID ending(s) a device is found by, its kind, and its marketing names
// (ArrMKT[i] is the name of model index ArrModelIndex[i]). Lists missing from the data stay null.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CS_CommonAPI
{
    [DataContract]
    public class HWDevice_Definition_V1
    {
        [DataMember(Name = "HWID")]
        public string HWID { get; set; }
        /// <summary>ID of the device's separate LED controller; empty when it has none.</summary>
        [DataMember(Name = "HWID_LED")]
        public string HWID_LED { get; set; }
        [DataMember(Name = "HWType")]
        public int HWType { get; set; }
        [DataMember(Name = "ArrMKT")]
        public List<string> ArrMKT { get; set; }
        [DataMember(Name = "ArrModelIndex")]
        public List<int> ArrModelIndex { get; set; }
    }
}
