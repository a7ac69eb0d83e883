// Stand-in for the GK70/GK80 keyboards' HID helper library (class GK7080: HY_InitHID and
// HY_HidCommunicate), which is not in the repo. Compiled into 039 (whose lighting page calls it
// unqualified, hence its namespace) and into 077 (whose GK70/GK80 class sends its page's requests
// through it). It opens the keyboard (vendor 0x0D22, the product given) through the HID library
// PelravelHid, sends the request as an output report and reads the answer from the input report;
// with no keyboard found the answer buffers stay as they are.
using System;
using PelravelHid;

namespace UC_Mystic_Light
{
    public static class GK7080
    {
        /// <summary>Product IDs of the two keyboards.</summary>
        public const int GK70 = 0x0B70;
        public const int GK80 = 0x0B80;

        private const ushort VID = 0x0D22;
        private static IntPtr device = IntPtr.Zero;

        public static void HY_InitHID(int nProductID)
        {
            if (device != IntPtr.Zero)
            {
                HID_Basic.CloseDevice(device);
                device = IntPtr.Zero;
            }
            if (HID_Basic.IsDeviceConnect(VID, (ushort)nProductID, 0, 0) > 0)
                device = HID_Basic.openMyDevice(VID, (ushort)nProductID, 0, 0, 1);
        }

        /// <summary>
        /// Sends the first SendLength bytes of SendBuffer and reads the keyboard's answer into
        /// ReceiveBuffer (input report) and FeatureReceiveBuffer (feature report).
        /// </summary>
        public static void HY_HidCommunicate(byte[] SendBuffer, byte SendLength, byte[] ReceiveBuffer, byte[] FeatureReceiveBuffer)
        {
            if (device == IntPtr.Zero)
                return;
            byte[] report = new byte[Math.Max(SendLength, (byte)1) + 1];
            Array.Copy(SendBuffer, 0, report, 1, SendLength);
            if (HID_Basic.WriteDeviceOutput(device, report, (ulong)report.Length) != 1)
                return;
            HID_Basic.ReadDeviceInput(device, ReceiveBuffer, (ulong)ReceiveBuffer.Length);
            HID_Basic.GetFeature(device, FeatureReceiveBuffer, (ulong)FeatureReceiveBuffer.Length);
        }
    }
}
