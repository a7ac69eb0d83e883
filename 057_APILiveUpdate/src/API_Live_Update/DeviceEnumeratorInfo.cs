/*
 * Holds the options for one device enumeration, a flag set and a window handle, and collects each
 * DeviceItem reported through DeviceFound into a list that DeviceList exposes.
 */
using System;
using System.Collections.Generic;

namespace API_Live_Update
{
    public class DeviceEnumeratorInfo
    {
        private readonly DEIFlags mFlags;
        private readonly IntPtr mHwnd;
        protected readonly List<DeviceItem> deviceList = new List<DeviceItem>();

        public DeviceEnumeratorInfo(DEIFlags flags, IntPtr hwnd)
        {
            this.mHwnd = hwnd;
            this.mFlags = flags;
        }

        public IntPtr Hwnd
        {
            get { return this.mHwnd; }
        }

        public SetupApi.DIGCF DIGCFFlags
        {
            // Keeps only the low eight bits of the flag set, so a value of 0x112 yields 0x12; any
            // bits above them are dropped here.
            get { return (SetupApi.DIGCF)((int)mFlags & 0xFF); }
        }

        public bool SkipWindowsServices
        {
            get { return ((mFlags & DEIFlags.IncludeWindowsServices) == 0); }
        }

        public bool DriverlessOnly
        {
            get { return ((mFlags & DEIFlags.Driverless) == DEIFlags.Driverless); }
        }

        public List<DeviceItem> DeviceList
        {
            get { return this.deviceList; }
        }

        /// <summary>
        /// The base version appends every reported item and returns true; a derived class can
        /// override it to filter items, and can still reach the list through the protected field.
        /// </summary>
        public virtual bool DeviceFound(DeviceItem item, IntPtr pDeviceInfoSet, ref SetupApi.SP_DEVINFO_DATA DeviceInfoData)
        {
            this.deviceList.Add(item);
            return true;
        }
    }
}
