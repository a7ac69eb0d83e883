/*
 * Holds a set of device values as public get/set properties with no logic, so callers fill and
 * read each one directly.
 */
using System;

namespace UC_Dynamic
{
    /// <summary>
    /// With no access modifier the class is internal, so only code in this assembly can use it.
    /// </summary>
    class DeviceInfo
    {
        /// <summary>
        /// Each UInt32 property starts at 0 and holds 0 to 4294967295.
        /// </summary>
        public UInt32 FwVer { get; set; }
        public UInt32 BackLight { get; set; }
        public UInt32 LcmDir { get; set; }
        public UInt32 StatusCode { get; set; }
        /// <summary>
        /// From here each property is a Byte, holding 0 through 255, so wider integer values need
        /// an explicit cast.
        /// </summary>
        public Byte ARGB { get; set; }
        public Byte LED_color { get; set; }
        public Byte FANS_PORT { get; set; }
        public Byte Fan1_speed { get; set; }
        public Byte Fan2_speed { get; set; }
        public Byte Fan3_speed { get; set; }
        public Byte Fan4_speed { get; set; }
        public Byte SyncMode { get; set; }
        public Byte Temp_status { get; set; }
        public Byte SCREENSAVER_VIDEO { get; set; }
        public Byte SCREENSAVER_USERUPDATE { get; set; }
        public Byte SCREENSAVER_TURNOFF { get; set; }
        public Byte SCREENSAVER_TIME { get; set; }
        public Byte CLOCK_STYLE { get; set; }
        public Byte CLOCK_SYNC { get; set; }
    }
}
