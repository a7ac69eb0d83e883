/*
 * Carries four string values, Date, Ticks, Code and Data, as a data contract whose serialized
 * member names match the property names; nothing here parses or checks them.
 */
using System.Runtime.Serialization;

namespace UC_Dynamic
{
    [DataContract]
    public class CodeData1
    {
        [DataMember(Name = "Date")]
        public string Date
        {
            get;
            set;
        }
        [DataMember(Name = "Ticks")]
        public string Ticks
        {
            get;
            set;
        }
        [DataMember(Name = "Code")]
        public string Code
        {
            get;
            set;
        }
        [DataMember(Name = "Data")]
        public string Data
        {
            get;
            set;
        }
    }
}
