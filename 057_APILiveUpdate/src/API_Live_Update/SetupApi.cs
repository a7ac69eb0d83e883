using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace API_Live_Update
{
    /// <summary>
    /// The Windows device-installation functions (setupapi.dll) that the device queries use.
    /// </summary>
    public static class SetupApi
    {
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        [Flags]
        public enum DIGCF : int
        {
            DEFAULT = 0x00000001,
            PRESENT = 0x00000002,
            ALLCLASSES = 0x00000004,
            PROFILE = 0x00000008,
            DEVICEINTERFACE = 0x00000010,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SP_DEVINFO_DATA
        {
            public uint cbSize;
            public Guid ClassGuid;
            public uint DevInst;
            public IntPtr Reserved;
        }

        public const int SPDRP_DEVICEDESC = 0x00000000;
        public const int SPDRP_HARDWAREID = 0x00000001;
        public const int SPDRP_CLASS = 0x00000007;
        public const int SPDRP_DRIVER = 0x00000009;
        public const int SPDRP_MFG = 0x0000000B;
        public const int SPDRP_FRIENDLYNAME = 0x0000000C;

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SetupDiGetClassDevs(IntPtr ClassGuid, string Enumerator, IntPtr hwndParent, DIGCF Flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, int MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool SetupDiGetDeviceInstanceId(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, StringBuilder DeviceInstanceId, int DeviceInstanceIdSize, out int RequiredSize);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, int Property, out int PropertyRegDataType, byte[] PropertyBuffer, int PropertyBufferSize, out int RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        /// <summary>
        /// Calls found(set, data) for each device of the set the flags select.
        /// </summary>
        public static void ForEachDevice(DIGCF flags, IntPtr hwnd, Action<IntPtr, SP_DEVINFO_DATA> found)
        {
            IntPtr deviceInfoSet = SetupDiGetClassDevs(IntPtr.Zero, null, hwnd, flags);
            if (deviceInfoSet == INVALID_HANDLE_VALUE)
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            try
            {
                SP_DEVINFO_DATA data = new SP_DEVINFO_DATA();
                data.cbSize = (uint)Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
                for (int i = 0; SetupDiEnumDeviceInfo(deviceInfoSet, i, ref data); i++)
                {
                    found(deviceInfoSet, data);
                }
            }
            finally
            {
                SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
        }

        public static string GetInstanceId(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA data)
        {
            StringBuilder sb = new StringBuilder(1024);
            return SetupDiGetDeviceInstanceId(deviceInfoSet, ref data, sb, sb.Capacity, out int _) ? sb.ToString() : "";
        }

        /// <summary>
        /// A string property; for a list (REG_MULTI_SZ) the first string. "" when the device has none.
        /// </summary>
        public static string GetProperty(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA data, int property)
        {
            byte[] buffer = new byte[2048];
            if (!SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref data, property, out int _, buffer, buffer.Length, out int size) || size < 2)
                return "";
            string value = Encoding.Unicode.GetString(buffer, 0, size);
            int end = value.IndexOf('\0');
            return end >= 0 ? value.Substring(0, end) : value;
        }

        /// <summary>
        /// The values of the device's driver key (HKLM\SYSTEM\CurrentControlSet\Control\Class\&lt;driver&gt;).
        /// </summary>
        public static Dictionary<string, object> GetDriverValues(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA data)
        {
            string driverKey = GetProperty(deviceInfoSet, ref data, SPDRP_DRIVER);
            if (string.IsNullOrEmpty(driverKey))
                return null;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\" + driverKey))
            {
                if (key == null)
                    return null;
                Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (string name in key.GetValueNames())
                    values[name] = key.GetValue(name);
                return values;
            }
        }
    }
}
