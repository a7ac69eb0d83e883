// The lighting page's (039) own GK70/GK80 keyboards' HID class GK7080 (HY_InitHID and HY_HidCommunicate),
// which no file of the repo holds, written from its callers. It keeps 039's namespace, where 039's
// Multimedia calls it unqualified, and is built here, in 077, because 039 references 077; 077's
// Class_Keyboard_GK7080 sends its GK70/GK80 page's requests through it too. A device class with a device
// stand-in body: it finds the keyboard through HID_Basic by its IDs (VID 0D22 and the product its caller
// names, GK70 0B70 or GK80 0B80) and carries only the requests its callers build, as an output report,
// reading the answer from the input and feature reports (this report framing is our reading); with no
// keyboard found it sends nothing and the answer buffers stay as they are.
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
