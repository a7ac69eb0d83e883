// Stand-in for the RawInput.Sharp package (namespace Linearstar.Windows.RawInput, not served): a
// WM_INPUT message's data (RawInputData.FromHandle), the sending device's IDs and product name, and
// a HID report's raw bytes, with the members 077_UCGamingGear calls. It reads them through user32's
// GetRawInputData and GetRawInputDeviceInfo and hid.dll's product string.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Linearstar.Windows.RawInput
{
    /// <summary>The device that sent a raw input message.</summary>
    public class RawInputDevice
    {
        internal RawInputDevice(IntPtr handle)
        {
            Handle = handle;
            DevicePath = ReadDeviceName(handle);
            VendorId = PathId(DevicePath, "VID_");
            ProductId = PathId(DevicePath, "PID_");
        }

        public IntPtr Handle { get; }

        public string DevicePath { get; }

        public int VendorId { get; }

        public int ProductId { get; }

        /// <summary>The device's product string; empty when it can't be read.</summary>
        public string ProductName => ReadProductString(DevicePath);

        /// <summary>The 4-digit hexadecimal value after key ("VID_", "PID_") in a device path; 0 when absent.</summary>
        internal static int PathId(string path, string key)
        {
            if (string.IsNullOrEmpty(path))
                return 0;
            int i = path.IndexOf(key, StringComparison.OrdinalIgnoreCase);
            if (i < 0 || i + key.Length + 4 > path.Length)
                return 0;
            return int.TryParse(path.Substring(i + key.Length, 4), System.Globalization.NumberStyles.HexNumber, null, out int v) ? v : 0;
        }

        private static string ReadDeviceName(IntPtr hDevice)
        {
            uint size = 0;
            if (NativeMethods.GetRawInputDeviceInfo(hDevice, NativeMethods.RIDI_DEVICENAME, null, ref size) != 0 || size == 0)
                return "";
            var sb = new StringBuilder((int)size + 1);
            return NativeMethods.GetRawInputDeviceInfo(hDevice, NativeMethods.RIDI_DEVICENAME, sb, ref size) > 0 ? sb.ToString() : "";
        }

        private static string ReadProductString(string path)
        {
            if (string.IsNullOrEmpty(path))
                return "";
            IntPtr file = NativeMethods.CreateFile(path, 0, 3, IntPtr.Zero, 3, 0, IntPtr.Zero);
            if (file == IntPtr.Zero || file == new IntPtr(-1))
                return "";
            try
            {
                var buffer = new byte[256];
                return NativeMethods.HidD_GetProductString(file, buffer, buffer.Length) ? Encoding.Unicode.GetString(buffer).TrimEnd('\0') : "";
            }
            finally
            {
                NativeMethods.CloseHandle(file);
            }
        }
    }

    /// <summary>A HID report as raw input delivers it: count reports of size bytes each.</summary>
    public class RawHid
    {
        internal RawHid(int size, int count, byte[] raw)
        {
            ElementSize = size;
            Count = count;
            RawData = raw;
        }

        public int ElementSize { get; }

        public int Count { get; }

        public byte[] RawData { get; }
    }

    /// <summary>The data of one WM_INPUT message.</summary>
    public abstract class RawInputData
    {
        protected RawInputData(RawInputDevice device)
        {
            Device = device;
        }

        public RawInputDevice Device { get; }

        /// <summary>Reads the data of a WM_INPUT message from its lParam (HRAWINPUT).</summary>
        public static RawInputData FromHandle(IntPtr lParam)
        {
            uint headerSize = (uint)Marshal.SizeOf(typeof(NativeMethods.RAWINPUTHEADER));
            uint size = 0;
            NativeMethods.GetRawInputData(lParam, NativeMethods.RID_INPUT, IntPtr.Zero, ref size, headerSize);
            if (size == 0)
                throw new ArgumentException("No raw input data for this handle", nameof(lParam));
            IntPtr buffer = Marshal.AllocHGlobal((int)size);
            try
            {
                if (NativeMethods.GetRawInputData(lParam, NativeMethods.RID_INPUT, buffer, ref size, headerSize) != size)
                    throw new ArgumentException("The raw input data could not be read", nameof(lParam));
                var header = (NativeMethods.RAWINPUTHEADER)Marshal.PtrToStructure(buffer, typeof(NativeMethods.RAWINPUTHEADER));
                var device = new RawInputDevice(header.hDevice);
                if (header.dwType != NativeMethods.RIM_TYPEHID)
                    return new RawInputOtherData(device, (int)header.dwType);

                IntPtr hid = IntPtr.Add(buffer, (int)headerSize);
                int elementSize = Marshal.ReadInt32(hid);
                int count = Marshal.ReadInt32(hid, 4);
                int length = Math.Max(0, Math.Min(elementSize * count, (int)size - (int)headerSize - 8));
                var raw = new byte[length];
                Marshal.Copy(IntPtr.Add(hid, 8), raw, 0, length);
                return new RawInputHidData(device, new RawHid(elementSize, count, raw));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }

    /// <summary>Data from a HID device other than a keyboard or mouse.</summary>
    public class RawInputHidData : RawInputData
    {
        public RawInputHidData(RawInputDevice device, RawHid hid) : base(device)
        {
            Hid = hid;
        }

        public RawHid Hid { get; }
    }

    /// <summary>Keyboard or mouse data, whose content is not read here.</summary>
    public class RawInputOtherData : RawInputData
    {
        internal RawInputOtherData(RawInputDevice device, int type) : base(device)
        {
            Type = type;
        }

        public int Type { get; }
    }

    internal static class NativeMethods
    {
        internal const uint RID_INPUT = 0x10000003;
        internal const uint RIDI_DEVICENAME = 0x20000007;
        internal const uint RIM_TYPEHID = 2;

        [StructLayout(LayoutKind.Sequential)]
        internal struct RAWINPUTHEADER
        {
            public uint dwType;
            public uint dwSize;
            public IntPtr hDevice;
            public IntPtr wParam;
        }

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern uint GetRawInputData(IntPtr hRawInput, uint uiCommand, IntPtr pData, ref uint pcbSize, uint cbSizeHeader);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern uint GetRawInputDeviceInfo(IntPtr hDevice, uint uiCommand, StringBuilder pData, ref uint pcbSize);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll")]
        internal static extern bool CloseHandle(IntPtr hObject);

        [DllImport("hid.dll")]
        internal static extern bool HidD_GetProductString(IntPtr HidDeviceObject, byte[] Buffer, int BufferLength);
    }
}
