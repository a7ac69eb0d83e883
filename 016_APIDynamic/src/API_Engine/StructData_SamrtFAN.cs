/*
 * Defines a tree of data contract types for serialization: a root object with a model string, two
 * integers and two lists of device entries, and each entry holds CPU ID pairs, string arrays, a
 * control type and mode/value content items. Serialized keys come from the DataMember Name values,
 * not from the underscored property names. Renaming a property therefore leaves the wire format
 * unchanged, while changing a Name stops it from matching existing data.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace API_Engine
{
    #region ?? StructData_SamrtFAN
    /// <summary>
    /// The contract name differs from the class name, so a data contract serializer expects
    /// StructData_SamrtFANv2 as the root name.
    /// </summary>
    [DataContract(Name = "StructData_SamrtFANv2")]
    public class StructData_SamrtFAN
    {
        [DataMember(Name = "Model")]
        public string _Model { get; set; }

        [DataMember(Name = "DetectGPU")]
        public int _DetectGPU { get; set; }

        [DataMember(Name = "DetectDisk")]
        public int _DetectDisk { get; set; }

        [DataMember(Name = "Device")]
        public List<StructData_Device> _Device { get; set; }

        /// <summary>
        /// Uses the same element type as _Device, so both lists share one shape.
        /// </summary>
        [DataMember(Name = "Base")]
        public List<StructData_Device> _Base { get; set; }
        #region ?? StructData_Device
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
        #endregion

        #region ?? StructData_CPU
        [DataContract(Name = "CPU")]
        public class StructData_CPU
        {
            [DataMember(Name = "ID1")]
            public string _ID1 { get; set; }

            [DataMember(Name = "ID2")]
            public string _ID2 { get; set; }
        }
        #endregion

        #region ?? StructData_Content
        [DataContract(Name = "Content")]
        public class StructData_Content
        {
            [DataMember(Name = "Mode")]
            public int _Mode { get; set; }

            [DataMember(Name = "Value")]
            public string _Value { get; set; }
        }
        #endregion
    }
    #endregion
}
