/*
 * Data-contract classes for a JSON SmartFAN table: a model string plus two lists, Device and Base,
 * whose entries share one shape. Each entry carries CPU ID pairs, VGA series names, a control
 * type, mode/value content pairs and fan names.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Dynamic
{
    #region Json SmartFAN Table
    /// <summary>
    /// The contract name "StructData_SamrtFANv2" differs from the class name. JSON keys come from
    /// the DataMember names, not from the underscored property names.
    /// </summary>
    [DataContract(Name = "StructData_SamrtFANv2")]
    public class StructData_SamrtFAN
    {
        [DataMember(Name = "Model")]
        public string _Model { get; set; }

        [DataMember(Name = "Device")]
        public List<StructData_Device> _Device { get; set; }

        [DataMember(Name = "Base")]
        public List<StructData_Device> _Base { get; set; }

        [DataContract(Name = "Device")]
        public class StructData_Device
        {
            [DataMember(Name = "CPU")]
            public StructData_CPU[] _CPU { get; set; }

            [DataMember(Name = "VGA_Series")]
            public string[] _VGA_Series { get; set; }

            [DataMember(Name = "ControlType")]
            public int _ControlType { get; set; }

            [DataMember(Name = "Content")]
            public StructData_Content[] _Content { get; set; }

            [DataMember(Name = "FAN")]
            public string[] _FAN { get; set; }
        }

        [DataContract(Name = "CPU")]
        public class StructData_CPU
        {
            [DataMember(Name = "ID1")]
            public string _ID1 { get; set; }

            [DataMember(Name = "ID2")]
            public string _ID2 { get; set; }
        }

        [DataContract(Name = "Content")]
        public class StructData_Content
        {
            [DataMember(Name = "Mode")]
            public int _Mode { get; set; }

            [DataMember(Name = "Value")]
            public string _Value { get; set; }
        }
    }
    #endregion
}
