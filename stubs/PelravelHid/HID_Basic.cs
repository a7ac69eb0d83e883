// Stand-in for the vendor's HID access library PelravelHid.HID_Basic (open a device by VID/PID,
// interface and index; read, write and feature/input/output reports; attributes and strings).
// No device is reached through it: nothing is found or opened (IntPtr.Zero, 0 devices), and every
// transfer reports failure (0; the library's success value is 1). Buffers are left as they are.
using System;

namespace PelravelHid
{
    public static class HID_Basic
    {
        /// <summary>Index (1-based) of a connected device of VID/PID on that interface; 0: none.</summary>
        public static int IsDeviceConnect(ushort VID, ushort PID, ushort MI, ushort COL)
        {
            return 0;
        }

        /// <summary>Index (1-based) of a connected device of VID/PID on that interface (any collection); 0: none.</summary>
        public static int IsDeviceConnect(ushort VID, ushort PID, ushort MI)
        {
            return 0;
        }

        /// <summary>How many devices of VID/PID are connected on that interface.</summary>
        public static int IsDeviceConnect_Number(ushort VID, ushort PID, ushort MI, ushort COL)
        {
            return 0;
        }

        public static IntPtr openMyDevice(ushort VID, ushort PID, ushort MI, ushort COL, ushort Index)
        {
            return IntPtr.Zero;
        }

        public static IntPtr openMyDevice_Read(ushort VID, ushort PID, ushort MI, ushort COL, ushort Index)
        {
            return IntPtr.Zero;
        }

        public static IntPtr openMyDevice_Overlapped(ushort VID, ushort PID, ushort MI)
        {
            return IntPtr.Zero;
        }

        public static IntPtr openMyDevice_Overlapped(ushort VID, ushort PID, ushort MI, ushort COL, ushort Index)
        {
            return IntPtr.Zero;
        }

        public static int CloseDevice(IntPtr Device)
        {
            return 0;
        }

        public static int GetAttributes(IntPtr Device, ref ushort VendorID, ref ushort ProductID, ref ushort VersionNumber)
        {
            return 0;
        }

        public static int WriteDeviceOutput(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return 0;
        }

        public static int ReadDeviceInput(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return 0;
        }

        public static int WriteDeviceOutput_Overlapped(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return 0;
        }

        public static int ReadDeviceInput_Overlapped(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return 0;
        }

        public static int SetFeature(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return 0;
        }

        public static int GetFeature(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return 0;
        }

        public static int SetOutputReport(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return 0;
        }

        public static int GetInputReport(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return 0;
        }

        public static int GetManufacturerString(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return 0;
        }

        public static int GetProductString(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return 0;
        }

        public static int GetSerialNumberString(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return 0;
        }
    }
}
