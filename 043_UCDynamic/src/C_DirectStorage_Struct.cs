/*
 * Pairs a SerialNumber string with a DirectStorage string, each member name matching its property
 * name.
 */
using System.Runtime.Serialization;

namespace UC_Dynamic
{
    public class C_DirectStorage_Struct
    {
        [DataMember(Name = "SerialNumber")]
        public string SerialNumber { get; set; }
        [DataMember(Name = "DirectStorage")]
        public string DirectStorage { get; set; }
    }

}
