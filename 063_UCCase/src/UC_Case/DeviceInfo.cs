/*
 * Holds a set of device state values as plain get/set properties with no logic or checks; each
 * starts at zero until a caller sets it.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using System.Linq.Expressions;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using UC_Case.Properties;


namespace UC_Case
{
    class DeviceInfo
    {
        /// <summary>
        /// The four UInt32 values span 0 to 4294967295; the byte values below accept only 0 to 255.
        /// </summary>
        public UInt32 FwVer { get; set; }
        public UInt32 BackLight { get; set; }
        public UInt32 LcmDir { get; set; }
        public UInt32 StatusCode { get; set; }
        public byte ARGB { get; set; }
        public byte LED_color { get; set; }
        public byte FANS_PORT { get; set; }
        /// <summary>
        /// These are four separate fan properties rather than an array, so code handling fans
        /// addresses each by name.
        /// </summary>
        public byte Fan1_speed { get; set; }
        public byte Fan2_speed { get; set; }
        public byte Fan3_speed { get; set; }
        public byte Fan4_speed { get; set; }
        public byte SyncMode { get; set; }
        public byte Temp_status { get; set; }
        public byte SCREENSAVER_VIDEO { get; set; }
        public byte SCREENSAVER_USERUPDATE { get; set; }
        public byte SCREENSAVER_TURNOFF { get; set; }
        public byte SCREENSAVER_TIME { get; set; }
        public byte CLOCK_STYLE { get; set; }
        public byte CLOCK_SYNC { get; set; }
    }    
}
