/*
 * Defines the data contract for a device record: text fields for OS, manufacturer, model and
 * serial, integer brightness and degree, and a nested VersionInfo holding app, firmware and
 * hardware strings. Each DataMember name equals its property name, so serialized keys match the C#
 * names.
 */
using System;
using System.Runtime.Serialization;

namespace UC_EZ_Display
{
    [DataContract(Name = "DeviceViewModel")]
    public class DeviceViewModel
    {
        [DataMember(Name = "OS")]
        public string OS { get; set; }

        [DataMember(Name = "Manufacturer")]
        public string Manufacturer { get; set; }

        [DataMember(Name = "Model")]
        public string Model { get; set; }

        /// <summary>
        /// Serialized as a nested object and left null when the key is absent from the input.
        /// </summary>
        [DataMember(Name = "Version")]
        public VersionInfo Version { get; set; }

        [DataMember(Name = "Brightness")]
        public int Brightness { get; set; }

        [DataMember(Name = "Degree")]
        public int Degree { get; set; }

        [DataMember(Name = "SN")]
        public string SN { get; set; }
    }

    [DataContract(Name = "VersionInfo")]
    public class VersionInfo
    {
        [DataMember(Name = "App")]
        public string App { get; set; }
        [DataMember(Name = "Firmware")]
        public string Firmware { get; set; }
        [DataMember(Name = "Hardware")]
        public string Hardware { get; set; }
    }
}
