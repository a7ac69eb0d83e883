/*
 * Plain data holders: an index pair with an int flag, and a serializable list of device ID strings
 * whose contract names are StructData_SupportEx and DeviceID.
 */
using CS_CommonAPI;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace API_Engine
{
    public class Struct_TuningData
    {
        public int iIndex;
        public int iSDKIndex;
        public int IsEnabled;
    }    
    [DataContract(Name = "StructData_SupportEx")]
    public class StructData_SupportEx
    {
        [DataMember(Name = "DeviceID")]
        public List<string> List_DeviceID { get; set; }
    }
}
