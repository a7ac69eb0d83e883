/*
 * Serializable record naming a data item and a driver, each with a version and a CRC string; every
 * property is tagged with a DataMember name equal to its own name.
 */
using System;
using System.Runtime.Serialization;

namespace API_Coreliquid
{
    public class StructData_P13
    {
        [DataMember(Name = "DataName")]
        public string DataName { get; set; }

        [DataMember(Name = "Version")]
        public string Version { get; set; }

        [DataMember(Name = "CRC")]
        public string CRC { get; set; }

        [DataMember(Name = "DriverName")]
        public string DriverName { get; set; }

        [DataMember(Name = "DriverVersion")]
        public string DriverVersion { get; set; }

        [DataMember(Name = "DriverCRC")]
        public string DriverCRC { get; set; }
    }
}
