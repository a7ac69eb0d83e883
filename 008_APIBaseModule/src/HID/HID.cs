using System;
using System.Runtime.InteropServices;

namespace HID
{
    // The DEV_BROADCAST_HDR structure in the WinUser.h header file describes the data sent with a WM_DEVICECHANGE message.
    //The following C# declaration is taken from winuser.h.

    public struct DEV_BROADCAST_HDR
    {
        /// <summary>
        /// Set to the full size of the broadcast structure being read; the header alone is three
        /// 4-byte ints, 12 bytes.
        /// </summary>
        public int dbcc_size;
        public int dbcc_devicetype;
        public int dbcc_reserved;
    }
 
    // SetupDiGetClassDevs function 
    public enum DIGCF : int
    {
        /// <summary>
        /// Combined by OR, for example DIGCF_PRESENT | DIGCF_DEVICEINTERFACE gives 0x12.
        /// </summary>
        DIGCF_DEFAULT = 0x00000001, // only valid with DIGCF_DEVICEINTERFACE
        DIGCF_PRESENT = 0x00000002,
        DIGCF_ALLCLASSES = 0x00000004,
        DIGCF_PROFILE = 0x00000008,
        DIGCF_DEVICEINTERFACE = 0x00000010
    }

    // HIDD_ATTRIBUTES structure holds information about
    // a HID device's Vendor ID, Product ID, and Product Version Number.

    [StructLayout(LayoutKind.Sequential)]
    public struct HIDD_ATTRIBUTES
    {
        /// <summary>
        /// Set to the size of this structure before passing it to HidD_GetAttributes.
        /// </summary>
        public Int32 Size;
        public UInt16 VendorID;
        public UInt16 ProductID;
        public UInt16 VersionNumber;
    }

    // Standard share mode flags 
    // used in CreateFile.
    // Values defined in Winbase.h

    static class SHAREMODE
    {
        // winbase.h
        public const UInt32 FILE_SHARE_READ = 0x00000001;
        public const UInt32 FILE_SHARE_WRITE = 0x00000002;
        public const UInt32 FILE_SHARE_DELETE = 0x00000004;
    }
    
    // The SP_DEVICE_INTERFACE_DATA structure defines a device interface in a device information set.

    [StructLayout(LayoutKind.Explicit)]
    public struct SP_DEVICE_INTERFACE_DATA
    {
        [FieldOffset(0)]
        public int cbSize;
        [FieldOffset(4)]
        public Guid interfaceClassGuid;
        [FieldOffset(20)]
        public int flags;
        [FieldOffset(24)]
        public int reserved;
        // Reserved is pointer-sized in setupapi.h; this overlay gives the struct its native size.
        [FieldOffset(24)]
        private IntPtr reservedPtr;
    }
    // The SP_DEVICE_INTERFACE_DETAIL_DATA structure contains the path for a device interface.
    // from Setupapi.h

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct SP_DEVICE_INTERFACE_DETAIL_DATA
    {
        /// <summary>
        /// Must be set before the call; the path string begins at devicePath and runs past the end
        /// of this struct, so read it from the buffer.
        /// </summary>
        internal int cbSize;
        internal short devicePath;
    }

}
