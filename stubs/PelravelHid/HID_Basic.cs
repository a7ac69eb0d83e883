// Stand-in for the vendor's HID access library PelravelHid.HID_Basic (open a device by VID/PID,
// interface and index; read, write and feature/input/output reports; attributes and strings).
// It does that work through Windows' SetupAPI, hid.dll and file handles. A device is found by the
// "vid_"/"pid_" parts of its HID interface path, its "mi_" part (interface; a path without one is
// interface 0) and its "col" part (collection; 0 takes any), and the Index-th match (1-based, in
// SetupAPI's order) is opened. Every call returns 1 for success and 0 for failure; reads and writes
// carry the report ID in byte 0. Where SetupAPI or hid.dll is absent (not Windows) no device is found.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

namespace PelravelHid
{
    public static class HID_Basic
    {
        /// <summary>How long an overlapped read or write waits for the device before it fails.</summary>
        private const int OverlappedTimeout = 1000;
        private const int INFINITE = -1;

        /// <summary>
        /// Lists the device paths of the HID interfaces that are present; SetupAPI's list by default.
        /// </summary>
        public static Func<IEnumerable<string>> ListDevicePaths = ListPresentHidPaths;

        /// <summary>1 when a device of VID/PID is connected on that interface (and collection); 0: none.</summary>
        public static int IsDeviceConnect(ushort VID, ushort PID, ushort MI, ushort COL)
        {
            return GetDevicePath(VID, PID, MI, COL, 1) != null ? 1 : 0;
        }

        /// <summary>1 when a device of VID/PID is connected on that interface (any collection); 0: none.</summary>
        public static int IsDeviceConnect(ushort VID, ushort PID, ushort MI)
        {
            return IsDeviceConnect(VID, PID, MI, 0);
        }

        /// <summary>How many devices of VID/PID are connected on that interface.</summary>
        public static int IsDeviceConnect_Number(ushort VID, ushort PID, ushort MI, ushort COL)
        {
            int iCount = 0;
            foreach (string sPath in ListDevicePaths())
            {
                if (PathMatches(sPath, VID, PID, MI, COL))
                {
                    iCount++;
                }
            }
            return iCount;
        }

        /// <summary>
        /// The path of the Index-th (1-based) HID interface of VID/PID on interface MI and collection
        /// COL (0: any); null when there are fewer.
        /// </summary>
        public static string GetDevicePath(ushort VID, ushort PID, ushort MI, ushort COL, ushort Index)
        {
            int iCount = 0;
            foreach (string sPath in ListDevicePaths())
            {
                if (PathMatches(sPath, VID, PID, MI, COL) && ++iCount == Index)
                {
                    return sPath;
                }
            }
            return null;
        }

        public static IntPtr openMyDevice(ushort VID, ushort PID, ushort MI, ushort COL, ushort Index)
        {
            // Feature and output reports need no read or write access, so a collection the system
            // holds (keyboard, mouse) is opened without it.
            IntPtr Device = Open(VID, PID, MI, COL, Index, GENERIC_READ | GENERIC_WRITE, 0);
            return Device != IntPtr.Zero ? Device : Open(VID, PID, MI, COL, Index, 0, 0);
        }

        public static IntPtr openMyDevice_Read(ushort VID, ushort PID, ushort MI, ushort COL, ushort Index)
        {
            return Open(VID, PID, MI, COL, Index, GENERIC_READ | GENERIC_WRITE, 0);
        }

        public static IntPtr openMyDevice_Overlapped(ushort VID, ushort PID, ushort MI)
        {
            return openMyDevice_Overlapped(VID, PID, MI, 0, 1);
        }

        public static IntPtr openMyDevice_Overlapped(ushort VID, ushort PID, ushort MI, ushort COL, ushort Index)
        {
            return Open(VID, PID, MI, COL, Index, GENERIC_READ | GENERIC_WRITE, FILE_FLAG_OVERLAPPED);
        }

        public static int CloseDevice(IntPtr Device)
        {
            return Device != IntPtr.Zero && CloseHandle(Device) ? 1 : 0;
        }

        public static int GetAttributes(IntPtr Device, ref ushort VendorID, ref ushort ProductID, ref ushort VersionNumber)
        {
            HIDD_ATTRIBUTES Attributes = new HIDD_ATTRIBUTES { Size = Marshal.SizeOf(typeof(HIDD_ATTRIBUTES)) };
            if (Device == IntPtr.Zero || !HidD_GetAttributes(Device, ref Attributes))
            {
                return 0;
            }
            VendorID = Attributes.VendorID;
            ProductID = Attributes.ProductID;
            VersionNumber = Attributes.VersionNumber;
            return 1;
        }

        public static int WriteDeviceOutput(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return Transfer(Device, Buffer, Length, true, INFINITE);
        }

        public static int ReadDeviceInput(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return Transfer(Device, Buffer, Length, false, INFINITE);
        }

        public static int WriteDeviceOutput_Overlapped(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return Transfer(Device, Buffer, Length, true, OverlappedTimeout);
        }

        public static int ReadDeviceInput_Overlapped(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return Transfer(Device, Buffer, Length, false, OverlappedTimeout);
        }

        public static int SetFeature(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return Device != IntPtr.Zero && HidD_SetFeature(Device, Buffer, Count(Buffer, Length)) ? 1 : 0;
        }

        public static int GetFeature(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return Device != IntPtr.Zero && HidD_GetFeature(Device, Buffer, Count(Buffer, Length)) ? 1 : 0;
        }

        public static int SetOutputReport(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return Device != IntPtr.Zero && HidD_SetOutputReport(Device, Buffer, Count(Buffer, Length)) ? 1 : 0;
        }

        public static int GetInputReport(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return Device != IntPtr.Zero && HidD_GetInputReport(Device, Buffer, Count(Buffer, Length)) ? 1 : 0;
        }

        public static int GetManufacturerString(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return Device != IntPtr.Zero && HidD_GetManufacturerString(Device, Buffer, Count(Buffer, Length)) ? 1 : 0;
        }

        public static int GetProductString(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return Device != IntPtr.Zero && HidD_GetProductString(Device, Buffer, Count(Buffer, Length)) ? 1 : 0;
        }

        public static int GetSerialNumberString(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return Device != IntPtr.Zero && HidD_GetSerialNumberString(Device, Buffer, Count(Buffer, Length)) ? 1 : 0;
        }

        /// <summary>
        /// Whether a HID interface path (e.g. \\?\hid#vid_0db0&amp;pid_eac8&amp;mi_01&amp;col02#...) is
        /// VID/PID's, on interface MI and, unless COL is 0, collection COL.
        /// </summary>
        private static bool PathMatches(string sPath, ushort VID, ushort PID, ushort MI, ushort COL)
        {
            string sLower = sPath.ToLowerInvariant();
            if (sLower.IndexOf(string.Format("vid_{0:x4}", VID)) < 0 || sLower.IndexOf(string.Format("pid_{0:x4}", PID)) < 0)
            {
                return false;
            }
            if (HexAfter(sLower, "&mi_") != MI)
            {
                return false;
            }
            return COL == 0 || HexAfter(sLower, "&col") == COL;
        }

        /// <summary>The two hex digits after sTag in sPath; 0 when the tag is absent, -1 when unreadable.</summary>
        private static int HexAfter(string sPath, string sTag)
        {
            int iPos = sPath.IndexOf(sTag);
            if (iPos < 0)
            {
                return 0;
            }
            int iValue;
            if (iPos + sTag.Length + 2 > sPath.Length || !int.TryParse(sPath.Substring(iPos + sTag.Length, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out iValue))
            {
                return -1;
            }
            return iValue;
        }

        private static IEnumerable<string> ListPresentHidPaths()
        {
            List<string> listPath = new List<string>();
            try
            {
                Guid HidGuid;
                HidD_GetHidGuid(out HidGuid);
                IntPtr DeviceInfo = SetupDiGetClassDevs(ref HidGuid, IntPtr.Zero, IntPtr.Zero, DIGCF_PRESENT | DIGCF_DEVICEINTERFACE);
                if (DeviceInfo == INVALID_HANDLE_VALUE)
                {
                    return listPath;
                }
                try
                {
                    SP_DEVICE_INTERFACE_DATA InterfaceData = new SP_DEVICE_INTERFACE_DATA { cbSize = Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA)) };
                    for (int i = 0; SetupDiEnumDeviceInterfaces(DeviceInfo, IntPtr.Zero, ref HidGuid, i, ref InterfaceData); i++)
                    {
                        int iSize;
                        SetupDiGetDeviceInterfaceDetail(DeviceInfo, ref InterfaceData, IntPtr.Zero, 0, out iSize, IntPtr.Zero);
                        IntPtr Detail = Marshal.AllocHGlobal(iSize);
                        try
                        {
                            // SP_DEVICE_INTERFACE_DETAIL_DATA_W: its cbSize, then the path's characters.
                            Marshal.WriteInt32(Detail, IntPtr.Size == 8 ? 8 : 6);
                            if (SetupDiGetDeviceInterfaceDetail(DeviceInfo, ref InterfaceData, Detail, iSize, out iSize, IntPtr.Zero))
                            {
                                listPath.Add(Marshal.PtrToStringUni(IntPtr.Add(Detail, 4)));
                            }
                        }
                        finally
                        {
                            Marshal.FreeHGlobal(Detail);
                        }
                    }
                }
                finally
                {
                    SetupDiDestroyDeviceInfoList(DeviceInfo);
                }
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
            }
            return listPath;
        }

        private static IntPtr Open(ushort VID, ushort PID, ushort MI, ushort COL, ushort Index, uint Access, uint Flags)
        {
            string sPath = GetDevicePath(VID, PID, MI, COL, Index);
            if (sPath == null)
            {
                return IntPtr.Zero;
            }
            try
            {
                IntPtr Device = CreateFile(sPath, Access, FILE_SHARE_READ | FILE_SHARE_WRITE, IntPtr.Zero, OPEN_EXISTING, Flags, IntPtr.Zero);
                return Device == INVALID_HANDLE_VALUE ? IntPtr.Zero : Device;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        private static int Count(byte[] Buffer, ulong Length)
        {
            return Buffer == null ? 0 : (int)Math.Min(Length, (ulong)Buffer.Length);
        }

        /// <summary>
        /// One report through ReadFile or WriteFile, sized as the device's input or output report
        /// (the caller's bytes padded with zeros, or the report cut to the caller's length). The
        /// call waits up to Timeout ms (INFINITE: until the device answers); a timeout cancels it.
        /// </summary>
        private static int Transfer(IntPtr Device, byte[] Buffer, ulong Length, bool bWrite, int Timeout)
        {
            int iCount = Count(Buffer, Length);
            if (Device == IntPtr.Zero || iCount == 0)
            {
                return 0;
            }
            HIDP_CAPS Caps;
            IntPtr PreparsedData;
            if (!HidD_GetPreparsedData(Device, out PreparsedData))
            {
                return 0;
            }
            try
            {
                if (HidP_GetCaps(PreparsedData, out Caps) != HIDP_STATUS_SUCCESS)
                {
                    return 0;
                }
            }
            finally
            {
                HidD_FreePreparsedData(PreparsedData);
            }
            int iReport = bWrite ? Caps.OutputReportByteLength : Caps.InputReportByteLength;
            if (iReport == 0)
            {
                return 0;
            }

            IntPtr Data = Marshal.AllocHGlobal(iReport);
            IntPtr Overlapped = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeOverlapped)));
            IntPtr Event = CreateEvent(IntPtr.Zero, true, false, null);
            try
            {
                Marshal.StructureToPtr(new NativeOverlapped { EventHandle = Event }, Overlapped, false);
                byte[] Report = new byte[iReport];
                if (bWrite)
                {
                    Array.Copy(Buffer, Report, Math.Min(iCount, iReport));
                    Marshal.Copy(Report, 0, Data, iReport);
                }
                int iDone;
                bool bDone = bWrite ? WriteFile(Device, Data, iReport, out iDone, Overlapped) : ReadFile(Device, Data, iReport, out iDone, Overlapped);
                if (!bDone)
                {
                    if (Marshal.GetLastWin32Error() != ERROR_IO_PENDING)
                    {
                        return 0;
                    }
                    if (WaitForSingleObject(Event, Timeout) != WAIT_OBJECT_0)
                    {
                        CancelIo(Device);
                        GetOverlappedResult(Device, Overlapped, out iDone, true);
                        return 0;
                    }
                    if (!GetOverlappedResult(Device, Overlapped, out iDone, false))
                    {
                        return 0;
                    }
                }
                if (!bWrite)
                {
                    Marshal.Copy(Data, Report, 0, iReport);
                    Array.Copy(Report, Buffer, Math.Min(iCount, iDone));
                }
                return 1;
            }
            finally
            {
                CloseHandle(Event);
                Marshal.FreeHGlobal(Overlapped);
                Marshal.FreeHGlobal(Data);
            }
        }

        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint FILE_SHARE_READ = 0x00000001;
        private const uint FILE_SHARE_WRITE = 0x00000002;
        private const uint OPEN_EXISTING = 3;
        private const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        private const int DIGCF_PRESENT = 0x02;
        private const int DIGCF_DEVICEINTERFACE = 0x10;
        private const int ERROR_IO_PENDING = 997;
        private const int WAIT_OBJECT_0 = 0;
        private const int HIDP_STATUS_SUCCESS = 0x00110000;
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVICE_INTERFACE_DATA
        {
            public int cbSize;
            public Guid InterfaceClassGuid;
            public int Flags;
            public IntPtr Reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct HIDD_ATTRIBUTES
        {
            public int Size;
            public ushort VendorID;
            public ushort ProductID;
            public ushort VersionNumber;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct HIDP_CAPS
        {
            public ushort Usage;
            public ushort UsagePage;
            public ushort InputReportByteLength;
            public ushort OutputReportByteLength;
            public ushort FeatureReportByteLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 27)]
            public ushort[] Reserved;
        }

        [DllImport("hid.dll")]
        private static extern void HidD_GetHidGuid(out Guid HidGuid);
        [DllImport("hid.dll")]
        private static extern bool HidD_GetAttributes(IntPtr Device, ref HIDD_ATTRIBUTES Attributes);
        [DllImport("hid.dll")]
        private static extern bool HidD_GetPreparsedData(IntPtr Device, out IntPtr PreparsedData);
        [DllImport("hid.dll")]
        private static extern bool HidD_FreePreparsedData(IntPtr PreparsedData);
        [DllImport("hid.dll")]
        private static extern int HidP_GetCaps(IntPtr PreparsedData, out HIDP_CAPS Capabilities);
        [DllImport("hid.dll")]
        private static extern bool HidD_SetFeature(IntPtr Device, byte[] Buffer, int Length);
        [DllImport("hid.dll")]
        private static extern bool HidD_GetFeature(IntPtr Device, byte[] Buffer, int Length);
        [DllImport("hid.dll")]
        private static extern bool HidD_SetOutputReport(IntPtr Device, byte[] Buffer, int Length);
        [DllImport("hid.dll")]
        private static extern bool HidD_GetInputReport(IntPtr Device, byte[] Buffer, int Length);
        [DllImport("hid.dll")]
        private static extern bool HidD_GetManufacturerString(IntPtr Device, byte[] Buffer, int Length);
        [DllImport("hid.dll")]
        private static extern bool HidD_GetProductString(IntPtr Device, byte[] Buffer, int Length);
        [DllImport("hid.dll")]
        private static extern bool HidD_GetSerialNumberString(IntPtr Device, byte[] Buffer, int Length);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, IntPtr Enumerator, IntPtr hwndParent, int Flags);
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, IntPtr DeviceInfoData, ref Guid InterfaceClassGuid, int MemberIndex, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);
        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData, IntPtr DeviceInterfaceDetailData, int DeviceInterfaceDetailDataSize, out int RequiredSize, IntPtr DeviceInfoData);
        [DllImport("setupapi.dll")]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateFile(string FileName, uint DesiredAccess, uint ShareMode, IntPtr SecurityAttributes, uint CreationDisposition, uint FlagsAndAttributes, IntPtr TemplateFile);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr Handle);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool ReadFile(IntPtr File, IntPtr Buffer, int NumberOfBytesToRead, out int NumberOfBytesRead, IntPtr Overlapped);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool WriteFile(IntPtr File, IntPtr Buffer, int NumberOfBytesToWrite, out int NumberOfBytesWritten, IntPtr Overlapped);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetOverlappedResult(IntPtr File, IntPtr Overlapped, out int NumberOfBytesTransferred, bool Wait);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CancelIo(IntPtr File);
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateEvent(IntPtr EventAttributes, bool ManualReset, bool InitialState, string Name);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern int WaitForSingleObject(IntPtr Handle, int Milliseconds);
    }
}
