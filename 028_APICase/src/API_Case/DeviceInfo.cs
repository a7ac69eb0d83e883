/*
 * Defines a device status record for DataContract serialization. Each property maps to an
 * explicitly named member (fwVer, backLight, fan speeds, screensaver and clock settings). Every
 * member is optional, so a partial record can still be read.
 */
using System;
using System.Runtime.Serialization;

namespace API_Case
{
    /// <summary>
    /// The contract name and member names are fixed, so renaming a C# property does not change the
    /// serialized form. Every member has IsRequired=false, so a field missing from the data leaves
    /// its property at 0 instead of failing deserialization. The four UInt32 members hold wider
    /// values, and the rest are single bytes. Changing a member's Name breaks compatibility with
    /// data already written under the old name.
    /// </summary>
    [DataContract(Name = "DeviceInfo")]
    public class DeviceInfo
    {
        [DataMember(Name = "fwVer", IsRequired = false)]
        public UInt32 fwVer { get; set; }
        [DataMember(Name = "backLight", IsRequired = false)]
        public UInt32 backLight { get; set; }
        [DataMember(Name = "lcmDir", IsRequired = false)]
        public UInt32 lcmDir { get; set; }
        [DataMember(Name = "statusCode", IsRequired = false)]
        public UInt32 statusCode { get; set; }
        [DataMember(Name = "ARGB", IsRequired = false)]
        public Byte ARGB { get; set; }
        [DataMember(Name = "LED_color", IsRequired = false)]
        public Byte LED_color { get; set; }
        [DataMember(Name = "FANS_PORT", IsRequired = false)]
        public Byte FANS_PORT { get; set; }
        [DataMember(Name = "Fan1_speed", IsRequired = false)]
        public Byte Fan1_speed { get; set; }
        [DataMember(Name = "Fan2_speed", IsRequired = false)]
        public Byte Fan2_speed { get; set; }
        [DataMember(Name = "Fan3_speed", IsRequired = false)]
        public Byte Fan3_speed { get; set; }
        [DataMember(Name = "Fan4_speed", IsRequired = false)]
        public Byte Fan4_speed { get; set; }
        [DataMember(Name = "syncMode", IsRequired = false)]
        public Byte syncMode { get; set; }
        [DataMember(Name = "Temp_status", IsRequired = false)]
        public Byte Temp_status { get; set; }
        [DataMember(Name = "SCREENSAVER_VIDEO", IsRequired = false)]
        public Byte SCREENSAVER_VIDEO { get; set; }
        [DataMember(Name = "SCREENSAVER_USERUPDATE", IsRequired = false)]
        public Byte SCREENSAVER_USERUPDATE { get; set; }
        [DataMember(Name = "SCREENSAVER_TURNOFF", IsRequired = false)]
        public Byte SCREENSAVER_TURNOFF { get; set; }
        [DataMember(Name = "SCREENSAVER_TIME", IsRequired = false)]
        public Byte SCREENSAVER_TIME { get; set; }
        [DataMember(Name = "CLOCK_STYLE", IsRequired = false)]
        public Byte CLOCK_STYLE { get; set; }
        [DataMember(Name = "CLOCK_SYNC", IsRequired = false)]
        public Byte CLOCK_SYNC { get; set; }
    }
}
