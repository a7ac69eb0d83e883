/*
 * Holds state for one device family: a native handle, vendor and product ID pairs for wired and
 * wireless variants in normal and IAP modes, a version string, and three report buffers.
 */
using HidSharp;
using RawInput_dll;
using System;


namespace UC_Gaming_Gear
{
    public class Class_Mouse_ProZero
    {
        public Boolean IsCurrentDongle = false;

        // ** ProZero
        public IntPtr device = IntPtr.Zero;

        /// <summary>
        /// All four vendor IDs are the same value, 0x0DB0, so only the product ID tells the
        /// variants apart.
        /// </summary>
        public UInt16 VID_ProZero_Wired = 0x0DB0;       // CM-DBPW
        public UInt16 PID_ProZero_Wired = 0x361A;

        public UInt16 VID_ProZero_Wired_IAP = 0x0DB0;   // CM-DBPW-IAP
        public UInt16 PID_ProZero_Wired_IAP = 0x27DB;

        public UInt16 VID_ProZero_Wireless = 0x0DB0;    // CM-DBPW-K
        public UInt16 PID_ProZero_Wireless = 0x1FC6;

        public UInt16 VID_ProZero_Wireless_IAP = 0x0DB0;// CM-DBPW-K-IAP
        public UInt16 PID_ProZero_Wireless_IAP = 0x1188;

        public String Version = "";

        /// <summary>
        /// Each of the three buffers is 65 bytes and is allocated when the object is created.
        /// </summary>
        public Byte[] SetFeatureData = new Byte[65];
        public Byte[] GetFeatureData = new Byte[65];
        public Byte[] GetFeedbackData = new Byte[65];
    }
}
