using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace DriverRollbacker
{
    /// <summary>
    /// The Windows device-installation calls (setupapi.dll, newdev.dll) that the rollback uses.
    /// </summary>
    internal static class SetupApi
    {
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        [Flags]
        public enum DIGCF : uint
        {
            DEFAULT = 0x00000001,
            PRESENT = 0x00000002,
            ALLCLASSES = 0x00000004,
            PROFILE = 0x00000008,
            DEVICEINTERFACE = 0x00000010,
        }

        /// <summary>
        /// Win32 and SetupAPI error codes, named as they are after the "ERROR_" prefix.
        /// </summary>
        public enum ErrorCodes
        {
            SUCCESS = 0,
            ACCESS_DENIED = 5,
            INVALID_HANDLE = 6,
            NOT_ENOUGH_MEMORY = 8,
            INVALID_PARAMETER = 87,
            INSUFFICIENT_BUFFER = 122,
            NO_MORE_ITEMS = 259,
            INVALID_FLAGS = 1004,
            CANCELLED = 1223,
            NO_BACKUP = unchecked((int)0xE0000103),
            NO_DRIVER_SELECTED = unchecked((int)0xE0000203),
            INVALID_DEVINST_NAME = unchecked((int)0xE0000205),
            NO_SUCH_DEVINST = unchecked((int)0xE000020B),
            DI_DO_DEFAULT = unchecked((int)0xE000020E),
            NO_SUCH_DEVICE_INTERFACE = unchecked((int)0xE0000225),
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SP_DEVINFO_DATA
        {
            public uint cbSize;
            public Guid ClassGuid;
            public uint DevInst;
            public IntPtr Reserved;
        }

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SetupDiGetClassDevs(nint ClassGuid, string Enumerator, IntPtr hwndParent, DIGCF Flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, int MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool SetupDiGetDeviceInstanceId(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData,
            StringBuilder DeviceInstanceId, int DeviceInstanceIdSize, IntPtr RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        [DllImport("newdev.dll", SetLastError = true)]
        public static extern bool DiRollbackDriver(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData,
            IntPtr hwndParent, int Flags, out bool NeedReboot);

        /// <summary>
        /// The system's text for a Win32 error code.
        /// </summary>
        public static string FormatSystemMessage(int errorCode)
        {
            return new Win32Exception(errorCode).Message;
        }
    }
}
